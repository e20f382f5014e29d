using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using game.define;

/// <summary>
/// The daily coin card event (DAILY_SPIN). The "20_dailycoin" popup shows the bonus board (one
/// slot per day of the login streak, from DAILYCARDINFO rows: day, reward) and CoinCard_Count cards
/// face down, picked for free once a day (bFreeCoinCard) or for jewels. The spin reply gives every
/// card's coins (card_1..card_4) and the picked one (target_card, 1-based); the cards are shown,
/// and after a moment turned back for another pick. "20_dailycoinTotal" sums up what was won.
/// </summary>
public class DailyBonusCard : MonoBehaviour {

    private const string INFO_POPUP = "20_dailycoin";
    private const string TOTAL_POPUP = "20_dailycoinTotal";
    private const float REVEAL_TIME = 2f;

    private Coroutine m_wait = null;

    public void DrawDailyBonusCardInfo() {
        GameObject root = popupRoot(INFO_POPUP);

        drawBonusBoard(root);

        for (int i = 0; i < GLOBAL_SM.CoinCard_Count; i++) {
            string card = "coincard_" + i + "/";
            setActive(root, card + "card_back", true);
            setActive(root, card + "card_front", false);
            setActive(root, card + "select", false);
            setLabel(root, card + "txt_coin", string.Empty);

            // The free pick while the day's spin is unused, otherwise a pick for jewels.
            GameObject free = find(root, card + "btn_free");
            free.tag = "coincard_free_" + i;
            free.SetActive(GLOBAL_SM.bFreeCoinCard);
            GameObject jewel = find(root, card + "btn_jewel");
            jewel.tag = "coincard_jewel_" + i;
            jewel.SetActive(!GLOBAL_SM.bFreeCoinCard);
            setLabel(root, card + "btn_jewel/txt_price", SHOP.DAILY_COIN_CARD_PRICE.ToString());
        }
    }

    // Called when the spin reply is in: every card is turned over and the picked one marked.
    public void DailyCardEffect() {
        GameObject root = popupRoot(INFO_POPUP);
        GLOBAL_SM.bOpenCoinCard = true;

        int picked = GLOBAL_SM.nDailyTargetCard - 1;
        List<string> rewards = GLOBAL_SM.DailyCard_Coin_Reward;

        for (int i = 0; i < GLOBAL_SM.CoinCard_Count; i++) {
            string card = "coincard_" + i + "/";
            setActive(root, card + "card_back", false);
            setActive(root, card + "card_front", true);
            setActive(root, card + "select", i == picked);
            setActive(root, card + "btn_free", false);
            setActive(root, card + "btn_jewel", false);

            int coin = 0;
            if (rewards != null && i < rewards.Count) int.TryParse(rewards[i], out coin);
            setLabel(root, card + "txt_coin", c_util.c_tostring(coin));
        }

        // The free spin is spent; the saved profile says so too, so the lobby offers no second one.
        if (!GLOBAL_SM.bFreeCoinCard && GLOBAL_SM.nDailySpin > 0) {
            GLOBAL_SM.nDailySpin--;
            if (c_xmlLoad.obj != null) c_xmlLoad.obj["dailyspin"] = GLOBAL_SM.nDailySpin.ToString();
        }

        if (GLOBAL_SM.EFF_ON) {
            AudioController.Play(SOUND_TYPE.COMMON_EFF2);
        }

        if (m_wait != null) StopCoroutine(m_wait);
        m_wait = StartCoroutine(WaitDailyCoinEffect(REVEAL_TIME));
    }

    // Leaves the cards shown for _sec seconds, then turns them back for another pick.
    public IEnumerator WaitDailyCoinEffect(float _sec) {
        yield return new WaitForSeconds(_sec);
        m_wait = null;

        ReSetDailyBonus();
        GameObject root = popupRoot(INFO_POPUP);
        if (root != null && root.activeInHierarchy && GLOBAL_SM.popup_idx == GAME_STATE.POPUP_COIN_CARD) {
            DrawDailyBonusCardInfo();
        }
    }

    // Before the cards are drawn: nothing is turned over or waiting for a reply.
    public void ReSetDailyBonus() {
        if (m_wait != null) {
            StopCoroutine(m_wait);
            m_wait = null;
        }
        GLOBAL_SM.bOpenCoinCard = false;
        GLOBAL_SM.bCoinCardClick = false;
    }

    public void DrawDailyBonusCardResult() {
        GameObject root = popupRoot(TOTAL_POPUP);

        drawBonusBoard(root);
        setLabel(root, "txt_card_coin", c_util.c_tostring(GLOBAL_SM.n_Daily_Coin_Card));
        setLabel(root, "txt_bonus_coin", c_util.c_tostring(GLOBAL_SM.n_Daily_Bonus_Coin));
        setLabel(root, "txt_total_coin", c_util.c_tostring(GLOBAL_SM.n_Total_Daily_Coin));
    }

    // After the summary: the sums start again from nothing.
    public void resetDailyBonusCard() {
        ReSetDailyBonus();
        GLOBAL_SM.n_Daily_Coin_Card = 0;
        GLOBAL_SM.n_Daily_Bonus_Coin = 0;
        GLOBAL_SM.n_Total_Daily_Coin = 0;
        if (GLOBAL_SM.DailyCard_Coin_Reward != null) GLOBAL_SM.DailyCard_Coin_Reward.Clear();
    }

    // One slot per day of the streak: days already collected are checked, today is lit.
    private void drawBonusBoard(GameObject root) {
        int today = GLOBAL_SM.nDailyDay > 0 ? (GLOBAL_SM.nDailyDay - 1) % GLOBAL_SM.BonusBoard_Count : 0;

        for (int i = 0; i < GLOBAL_SM.BonusBoard_Count; i++) {
            string slot = "dailybonus_" + i + "/";
            Dictionary<string, string> row = null;
            if (c_xmlLoad.DailyCardnInfoObj != null) c_xmlLoad.DailyCardnInfoObj.TryGetValue(i, out row);

            string day = (i + 1).ToString();
            int reward = 0;
            if (row != null) {
                if (row.ContainsKey("day")) day = row["day"];
                if (row.ContainsKey("reward")) int.TryParse(row["reward"], out reward);
            }
            setLabel(root, slot + "txt_day", "Day " + day);
            setLabel(root, slot + "txt_coin", c_util.c_tostring(reward));
            setActive(root, slot + "icon_check", i < today);
            setActive(root, slot + "today", i == today);
        }
    }

    // The newest popup of that name under the Popup object (an old one may still await its destroy).
    private GameObject popupRoot(string name) {
        Transform found = null;
        foreach (Transform child in transform) {
            if (child.name == name) found = child;
        }
        return found != null ? found.gameObject : GameObject.Find(name);
    }

    private GameObject find(GameObject root, string path) {
        return root != null ? root.transform.Find(path).gameObject : GameObject.Find(path);
    }

    private void setActive(GameObject root, string path, bool active) {
        GameObject go = find(root, path);
        if (go != null) go.SetActive(active);
    }

    private void setLabel(GameObject root, string path, string text) {
        GameObject go = find(root, path);
        if (go == null) return;
        UILabel label = go.GetComponentInChildren<UILabel>();
        if (label != null) label.text = text;
    }
}
