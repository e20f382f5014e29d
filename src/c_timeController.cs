/*
 * Counts down timed events and the free-key wait from stored end times in game.define.GLOBAL_SM.
 * Each run method is called repeatedly, and while a counter is positive it is rewritten as whole
 * seconds left until its end DateTime, measured against DateTime.Now. Once a counter is zero or
 * below it is no longer recomputed. Every event method then clears its event flag when its
 * deciding counter is not positive.
 */
using System;
using UnityEngine;

public class c_timeController : MonoBehaviour
{
    public static void runFreeKeyTime()
    {
        // Stores both the current time and the remaining span, then truncates the span to whole
        // seconds. For example, 90.7 s left becomes 90, and a negative span stops later updates.
        if (game.define.GLOBAL_SM.m_free_key_waiting_time > 0)
        {
            var nowtime = DateTime.Now;
            game.define.GLOBAL_SM.free_key_nowtime = nowtime;
            game.define.GLOBAL_SM.free_key_remaintime = game.define.GLOBAL_SM.free_key_curtime - nowtime;
            game.define.GLOBAL_SM.m_free_key_waiting_time = (int) game.define.GLOBAL_SM.free_key_remaintime.TotalSeconds;
        }
    }

    public static void runThanksEventTime()
    {
        // Each counter is refreshed on its own, so the finish counter keeps running after the main
        // one has ended.
        if (game.define.GLOBAL_SM.Thanks_Event_Time > 0)
        {
            var nowtime = DateTime.Now;

            game.define.GLOBAL_SM.Thanks_Event_Time =
                (int) (game.define.GLOBAL_SM.thanks_event_curtime - nowtime).TotalSeconds;
        }

        if (game.define.GLOBAL_SM.Thanks_Event_Finish_Time > 0)
        {
            var nowtime = DateTime.Now;

            game.define.GLOBAL_SM.Thanks_Event_Finish_Time =
                (int) (game.define.GLOBAL_SM.thanks_finish_curtime - nowtime).TotalSeconds;
        }

        // The event flag clears only when both counters read 0 or less.
        if (game.define.GLOBAL_SM.Thanks_Event_Time <= 0 && game.define.GLOBAL_SM.Thanks_Event_Finish_Time <= 0)
            game.define.GLOBAL_SM.Thanks_Event = false;
    }

    public static void runChristmasEventTime()
    {
        if (game.define.GLOBAL_SM.Christmas_Event_Time > 0)
        {
            var nowtime = DateTime.Now;

            game.define.GLOBAL_SM.Christmas_Event_Time =
                (int) (game.define.GLOBAL_SM.christmas_event_curtime - nowtime).TotalSeconds;
        }

        // The card skin counter runs on its own end time and does not affect whether
        // Christmas_Event is cleared.
        if (game.define.GLOBAL_SM.Christmas_Event_Card_Skin_Time > 0)
        {
            var nowtime = DateTime.Now;

            game.define.GLOBAL_SM.Christmas_Event_Card_Skin_Time =
                (int)(game.define.GLOBAL_SM.christmas_skin_curtime - nowtime).TotalSeconds;
        }

        if (game.define.GLOBAL_SM.Christmas_Event_Time <= 0)
            game.define.GLOBAL_SM.Christmas_Event = false;
    }

    public static void runJewelEventTime()
    {
        // Once the sale counter is 0 or less this block is skipped, so the value stays at its last
        // non-positive reading.
        if (game.define.GLOBAL_SM.Jewel_Event_Sale_Time > 0)
        {
            var nowtime = DateTime.Now;

            game.define.GLOBAL_SM.Jewel_Event_Sale_Time =
                (int)(game.define.GLOBAL_SM.jewel_event_sale_curtime - nowtime).TotalSeconds;
        }

        // The flag clears only when the sale counter reads 0 or less.
        if (game.define.GLOBAL_SM.Jewel_Event_Sale_Time <= 0)
            game.define.GLOBAL_SM.Jewel_Event = false;
    }

    public static void runValentineDayEventTime()
    {
        // Follows the jewel sale pattern: recompute while positive from its own end time, then
        // clear the flag.
        if (game.define.GLOBAL_SM.Valentineday_Event_Sale_Time > 0)
        {
            var nowtime = DateTime.Now;

            game.define.GLOBAL_SM.Valentineday_Event_Sale_Time =
                (int)(game.define.GLOBAL_SM.valentineday_event_sale_curtime - nowtime).TotalSeconds;
        }

        // The flag clears only when the sale counter reads 0 or less.
        if (game.define.GLOBAL_SM.Valentineday_Event_Sale_Time <= 0)
            game.define.GLOBAL_SM.Valentineday_Event = false;
    }

    public static void runSyncEventTime()
    {
        // A counter that starts at 0 or below is never recomputed, and the flag clears on the
        // first call.
        if (game.define.GLOBAL_SM.Sync_Event_Time > 0)
        {
            var nowtime = DateTime.Now;
            game.define.GLOBAL_SM.Sync_Event_Time = (int) (game.define.GLOBAL_SM.sync_event_curtime - nowtime).TotalSeconds;
        }

        // The flag clears only when the counter reads 0 or less.
        if (game.define.GLOBAL_SM.Sync_Event_Time <= 0)
            game.define.GLOBAL_SM.Sync_Event = false;
    }

    public static void runPatrickEventTime()
    {
        // The cast truncates toward zero, so 0.4 s remaining reads 0 and ends the event on this
        // call.
        if (game.define.GLOBAL_SM.Patrick_Event_Time > 0)
        {
            var nowtime = DateTime.Now;

            game.define.GLOBAL_SM.Patrick_Event_Time =
                (int)(game.define.GLOBAL_SM.patrick_event_curtime - nowtime).TotalSeconds;
        }

        // The flag clears only when the counter reads 0 or less.
        if (game.define.GLOBAL_SM.Patrick_Event_Time <= 0)
            game.define.GLOBAL_SM.Patrick_Event = false;
    }
}
