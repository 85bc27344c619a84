using UnityEngine;

/// <summary>
/// Schedules the device's local notifications; a new one replaces a pending one with the same id.
/// Lives on the scene's root object.
/// </summary>
public class NotificationManager : MonoBehaviour
{
    public static NotificationManager instance;

    public static readonly int BREEDING_COMLETED_NOTIFICCATION = 1;
    public static readonly int BREEDING_AVAILABLE_NOTIFICCATION = 2;

    void Awake()
    {
        instance = this;
    }

    public void SendScheduleNotification(int delaySec, string title, string text, int id)
    {
        LocalNotification.CancelNotification(id);
        LocalNotification.SendNotification(id, delaySec, string.IsNullOrEmpty(title) ? Application.productName : title, text);
    }
}
