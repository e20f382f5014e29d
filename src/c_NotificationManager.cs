using UnityEngine;
using System;
using System.Collections.Generic;

using Unity.Notifications.Android;

/// <summary>
/// Local notifications of the device. setStart registers the channel once; each notification type
/// keeps at most one scheduled notification, so scheduling again replaces the earlier one, also
/// one that an earlier scene's manager scheduled (each scene's scPopup makes its own).
/// </summary>
public class c_NotificationManager : MonoBehaviour {

    public enum NotificationType {
        FullHeart
    }

    private const string CHANNEL_ID = "solitaire_life";

    private static Dictionary<NotificationType, int> m_scheduled = new Dictionary<NotificationType, int>();
    private bool m_started = false;

    public void setStart() {
        if (m_started) return;
        m_started = true;

        AndroidNotificationCenter.Initialize();
        AndroidNotificationChannel channel = new AndroidNotificationChannel();
        channel.Id = CHANNEL_ID;
        channel.Name = "Lives";
        channel.Description = "Tells when the lives are full again";
        channel.Importance = Importance.Default;
        AndroidNotificationCenter.RegisterNotificationChannel(channel);
    }

    // _seconds: delay from now. Nothing is scheduled while notifications are switched off in the options.
    public void ShowLocalNotification(NotificationType _type, int _seconds) {
        CancelLocalNotification(_type);

        if (!game.define.GLOBAL_SM.NOTI_ON) return;
        if (_seconds <= 0) return;
        setStart();

        AndroidNotification noti = new AndroidNotification();
        noti.Title = "Solitaire in Wonderland";
        noti.Text = getText(_type);
        noti.FireTime = DateTime.Now.AddSeconds(_seconds);

        m_scheduled[_type] = AndroidNotificationCenter.SendNotification(noti, CHANNEL_ID);
        c_util.N_LOG("ShowLocalNotification " + _type + " in " + _seconds + "s");
    }

    public void CancelLocalNotification(NotificationType _type) {
        int id;
        if (m_scheduled.TryGetValue(_type, out id)) {
            AndroidNotificationCenter.CancelNotification(id);
            m_scheduled.Remove(_type);
        }
    }

    private string getText(NotificationType _type) {
        switch (_type) {
            case NotificationType.FullHeart:
                return "Your lives are full! Come back and play.";
        }
        return string.Empty;
    }
}
