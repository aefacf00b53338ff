// Stand-in for the device's local notifications: no device here, the scheduled notifications are
// kept in memory (across scenes) and each call prints a line.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotificationManager : MonoBehaviour
{
    public static LocalNotificationManager Instance;

    public static List<(int id, int seconds, string text)> _List_Notification = new List<(int id, int seconds, string text)>();

    void Awake()
    {
        Instance = this;
    }

    public void CallLocalNotification(int id, int seconds, string text)
    {
        _List_Notification.Add((id, seconds, text));
        Console.WriteLine("LocalNotification: scheduled " + id + " in " + seconds + "s: " + text);
    }
}
