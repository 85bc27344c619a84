/*
 * Named events without arguments. Each name maps to one multicast Action in a static table that
 * every caller shares, so a listener stays until StopListening or ClearAllEvents removes it.
 */
using System;
using System.Collections.Generic;

public class EventManager
{
    private static Dictionary<string, Action> eventDictionary = new Dictionary<string, Action>();

    public static void StartListening(string eventName, Action listener)
    {
        Action thisEvent;
        eventDictionary.TryGetValue(eventName, out thisEvent);
        // An unknown name gives null, and null + listener is the listener alone. Adding the same
        // listener twice makes it run twice.
        eventDictionary[eventName] = thisEvent + listener;
    }

    public static void StopListening(string eventName, Action listener)
    {
        Action thisEvent;
        if (eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            eventDictionary[eventName] = thisEvent - listener;
        }
    }

    public static void TriggerEvent(string eventName)
    {
        Action thisEvent;
        if (eventDictionary.TryGetValue(eventName, out thisEvent) && thisEvent != null)
        {
            thisEvent();
        }
    }

    public static void ClearAllEvents()
    {
        eventDictionary.Clear();
    }
}
