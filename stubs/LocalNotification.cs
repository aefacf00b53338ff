// Stand-in for the device's local notification calls: cancelling removes the notification from
// LocalNotificationManager's list and prints a line.
using System;

public static class LocalNotification
{
    public static void CancelNotification(int id)
    {
        LocalNotificationManager._List_Notification.RemoveAll(n => n.id == id);
        Console.WriteLine("LocalNotification: cancelled " + id);
    }
}
