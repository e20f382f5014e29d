/*
 * Keeps one pending full-heart local notification in step with the app's lifecycle. Pausing,
 * quitting or calling SetNotification cancels any pending one and schedules a new one, while
 * resuming only cancels it.
 */
using UnityEngine;

public class NotificationCheck : MonoBehaviour {

    public c_NotificationManager mNotificationManager;
    
    void OnApplicationFocus(bool focusStatus)
    {
    }
    void OnApplicationPause( bool pauseStatus ) {

        if (pauseStatus == true) {
            AllCancelNoti();
            SetFullLifeNoti();
        }
        else
        {
            AllCancelNoti();
        }
    }

    void OnApplicationQuit()
    {
        AllCancelNoti();
        SetFullLifeNoti();
    }

    public void SetNotification()
    {
        AllCancelNoti();
        SetFullLifeNoti();
    }
    
    public void CancelNoti()
    {
        AllCancelNoti();
    }

    void SetFullLifeNoti()
    {
        int _time = 0;

        // No full-heart notification is scheduled while one-day or infinite energy is active.
        if (game.define.SHOP.ONEDAY_ENERGY_ON == false && game.define.SHOP.INFINITE_ENERGY_ON == false)
        {
            if (((game.define.CONST_VALUE.HEART_MAX) + (game.define.SHOP.MORE_ENERGY_ON ? 3 : 0)) - game.define.GLOBAL_SM.lifeCnt > 0)
            {
                // Counts the missing hearts minus one, because remaintime covers the first of
                // them. For example, a cap of 5 with lifeCnt 3 gives cnt 1.
                int cnt = (((game.define.CONST_VALUE.HEART_MAX) + (game.define.SHOP.MORE_ENERGY_ON ? 3 : 0)) - game.define.GLOBAL_SM.lifeCnt - 1);
                double tt = cnt * game.define.CONST_VALUE.life_time_tick + 60 + game.define.GLOBAL_SM.remaintime.TotalSeconds;
                _time = (int)tt + 60;

                mNotificationManager.ShowLocalNotification(c_NotificationManager.NotificationType.FullHeart, _time);
            }
        }

    }    

    void AllCancelNoti()
    {
        mNotificationManager.CancelLocalNotification(c_NotificationManager.NotificationType.FullHeart);
    }
}
