// Stand-in for the device's local-notification plugin: keeps the scheduled notifications and prints each one.
using System;
using System.Collections.Generic;

public static class LocalNotification
{
    public class Scheduled
    {
        public int id;
    }

    public static readonly List<Scheduled> scheduled = new List<Scheduled>();

    public static void SendNotification(int id, int delaySeconds, string title, string message)
    {
        scheduled.Add(new Scheduled { id = id });
        Console.WriteLine("Notification " + id + " in " + delaySeconds + "s: " + title + ": " + message);
    }

    public static void CancelNotification(int id)
    {
        scheduled.RemoveAll(n => n.id == id);
    }
}
