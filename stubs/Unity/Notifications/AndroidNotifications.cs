// Stand-in for Unity's Mobile Notifications package on Android (Unity.Notifications.Android:
// AndroidNotificationCenter, AndroidNotification, AndroidNotificationChannel), the local-notification
// service. Nothing is shown: a scheduled notification is recorded in AndroidNotificationCenter.Scheduled
// (with its channel and fire time) and printed; cancelling removes it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Unity.Notifications.Android
{
    public enum Importance { None = 0, Low = 2, Default = 3, High = 4 }
    public enum NotificationStatus { Unavailable = -1, Unknown = 0, Scheduled = 1, Delivered = 2 }

    public class AndroidNotificationChannel
    {
        public string Id;
        public string Name;
        public string Description;
        public Importance Importance;
    }

    public struct AndroidNotification
    {
        public string Title;
        public string Text;
        public DateTime FireTime;
        public string SmallIcon;
        public string LargeIcon;
    }

    /// <summary>One notification the game asked for.</summary>
    public class ScheduledNotification
    {
        public int Id;
        public string ChannelId;
        public AndroidNotification Notification;
    }

    public static class AndroidNotificationCenter
    {
        static int nextId = 1;
        public static readonly Dictionary<string, AndroidNotificationChannel> Channels = new Dictionary<string, AndroidNotificationChannel>();
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        public static bool Initialize() { return true; }

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel)
        {
            Channels[channel.Id] = channel;
            Debug.Log("[notification] channel " + channel.Id + " (" + channel.Name + ")");
        }

        public static int SendNotification(AndroidNotification notification, string channelId)
        {
            if (!Channels.ContainsKey(channelId)) throw new InvalidOperationException("Notification channel " + channelId + " is not registered");
            ScheduledNotification s = new ScheduledNotification { Id = nextId++, ChannelId = channelId, Notification = notification };
            Scheduled.Add(s);
            Debug.Log("[notification] #" + s.Id + " at " + notification.FireTime.ToString("yyyy-MM-dd HH:mm:ss") + ": " + notification.Title + " - " + notification.Text);
            return s.Id;
        }

        /// <summary>
        /// A notification is reported as Scheduled until it is cancelled and as Unknown after that.
        /// Unlike the Android service, its fire time passing never makes it Delivered.
        /// </summary>
        public static NotificationStatus CheckScheduledNotificationStatus(int id)
        {
            return Scheduled.Any(s => s.Id == id) ? NotificationStatus.Scheduled : NotificationStatus.Unknown;
        }

        public static void CancelNotification(int id)
        {
            if (Scheduled.RemoveAll(s => s.Id == id) > 0) Debug.Log("[notification] #" + id + " cancelled");
        }
        public static void CancelScheduledNotification(int id) { CancelNotification(id); }
        public static void CancelAllNotifications() { Scheduled.Clear(); }
        public static void CancelAllScheduledNotifications() { Scheduled.Clear(); }
    }
}
