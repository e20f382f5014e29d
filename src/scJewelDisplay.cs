using UnityEngine;
using game.define;

/// <summary>
/// The lobby's jewel counter. GLOBAL_SM.jewelCnt holds the count encoded; it is decoded for display.
/// </summary>
public class scJewelDisplay : MonoBehaviour {

	[SerializeField] private UILabel label_jewel = null;

	public void setJewel() {
		if (label_jewel == null) {
			label_jewel = GetComponentInChildren<UILabel>();
			if (label_jewel == null) label_jewel = gameObject.AddComponent<UILabel>();
		}
		label_jewel.text = c_util.c_tostring(EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt));
	}
}
