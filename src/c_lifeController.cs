/*
 * Regenerates and displays lives from wall-clock time, with all state in the shared
 * game.define.GLOBAL_SM and SHOP fields. initLifeController credits lives earned since the saved
 * time and sets blifeTimeChk, and runLifeTime refreshes two labels only after that flag is set.
 * Both rely on c_util.remainLifeTime for timer math and persist through c_data.saveLifeTime.
 */
using System;
using UnityEngine;

public class c_lifeController : MonoBehaviour
{
    /// <summary>
    /// Because of the early return on blifeTimeChk, a second call does not credit the same elapsed
    /// time again.
    /// </summary>
    public static void initLifeController()
    {
        // 녹화된 정보인 경우에는 라이프 계산은 하지 않음.
        if (game.define.GLOBAL_SM.blifeTimeChk) return;

        if (game.define.SHOP.ONEDAY_ENERGY_ON)
        {
            // An unexpired one-day pass only marks the timer ready, while an expired one switches
            // the pass off.
            if ((game.define.GLOBAL_SM.onedaytime - game.define.GLOBAL_SM.nowtime).TotalSeconds > 0)
            {
                game.define.GLOBAL_SM.blifeTimeChk = true;
            }
            else
            {
                game.define.SHOP.ONEDAY_ENERGY_ON = false;

                if (!game.define.GLOBAL_SM.bLogin) // 로그인이 되어 있지 않은 경우만 바로 저장
                    c_data.saveLocalGameData();
            }
        }
        else
        {
          
            game.define.GLOBAL_SM.nowtime = DateTime.Now;
            var sublifetime = game.define.GLOBAL_SM.nowtime - game.define.GLOBAL_SM.savetime;
            long gaptime = (long) sublifetime.TotalSeconds;

            if (gaptime > 0)
            {
                if (game.define.GLOBAL_SM.lifeCnt < game.define.CONST_VALUE.HEART_MAX + (game.define.SHOP.MORE_ENERGY_ON ? 3 : 0))
                {
                    // Integer division credits one life per full tick, and the result is capped at
                    // HEART_MAX, plus 3 with MORE_ENERGY_ON; for example, a 1500 s gap with a 600
                    // s tick adds 2.
                    game.define.GLOBAL_SM.lifeCnt = game.define.GLOBAL_SM.lifeCnt +
                                                    (int) (gaptime /
                                                           game.define.CONST_VALUE.life_time_tick);
                    if (game.define.GLOBAL_SM.lifeCnt > game.define.CONST_VALUE.HEART_MAX + (game.define.SHOP.MORE_ENERGY_ON ? 3 : 0))
                        game.define.GLOBAL_SM.lifeCnt = game.define.CONST_VALUE.HEART_MAX + (game.define.SHOP.MORE_ENERGY_ON ? 3 : 0);
                }

                // The leftover part of the gap, 300 s in that example, is added to nowtime to give
                // curtime.
                game.define.GLOBAL_SM.curtime =
                    game.define.GLOBAL_SM.nowtime.AddSeconds(gaptime % game.define.CONST_VALUE.life_time_tick);
            }

            game.define.GLOBAL_SM.blifeTimeChk = true;
        }

        c_util.remainLifeTime();
        c_data.saveLifeTime();
    }

    public static void runLifeTime(UILabel go_life, UILabel go_time)
    {
        if (!game.define.GLOBAL_SM.blifeTimeChk) return;

        // Pass modes blank the life count. At or above the cap the timer shows FULL and no time is
        // computed.
        if (game.define.SHOP.ONEDAY_ENERGY_ON || game.define.SHOP.INFINITE_ENERGY_ON)
        {
            go_life.GetComponent<UILabel>().text = string.Empty;

            if (game.define.SHOP.ONEDAY_ENERGY_ON)
            {
                c_util.remainLifeTime();
                go_time.text = c_util.formatTime2((int) game.define.GLOBAL_SM.onedaytimeSpan.TotalSeconds);
            }
        }
        else if (game.define.SHOP.INFINITE_ENERGY_ON == false)
        {
            if (game.define.GLOBAL_SM.lifeCnt >= game.define.CONST_VALUE.HEART_MAX + (game.define.SHOP.MORE_ENERGY_ON ? 3 : 0))
            {
                go_time.text = "FULL";
                go_life.text = game.define.GLOBAL_SM.lifeCnt.ToString();
                return;
            }

            c_util.remainLifeTime();

            if (game.define.GLOBAL_SM.remaintime.TotalSeconds <= 0)
            {
                if (game.define.GLOBAL_SM.lifeCnt < game.define.CONST_VALUE.HEART_MAX + (game.define.SHOP.MORE_ENERGY_ON ? 3 : 0))
                {
                    // remaintime is zero or negative here, so subtracting it adds lives. With a
                    // 600 s tick, -1200 s gives +2 and -30 s truncates to +0. The timer is then
                    // reset and saved.
                    game.define.GLOBAL_SM.lifeCnt =
                        (int) (game.define.GLOBAL_SM.lifeCnt -
                               game.define.GLOBAL_SM.remaintime.TotalSeconds / game.define.CONST_VALUE.life_time_tick);

                    c_util.setLifeTime();
                    c_data.saveLifeTime();
                    scLobby.Instance.drawValentineEffect();
                }
            }



            go_life.text = game.define.GLOBAL_SM.lifeCnt.ToString();
            go_time.text = c_util.formatTime((int) game.define.GLOBAL_SM.remaintime.TotalSeconds);

            // Saved on every refresh in normal mode, not only when a life is gained.
            c_data.saveLifeTime();
        }
    }
}
