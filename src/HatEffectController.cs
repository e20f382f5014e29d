/*
 * Manages hat markers that sit on cards for a number of turns and move to a random card each turn.
 * Each slot i is an index into parallel lists: hatList holds the remaining turns, hatCardList
 * holds the card wearing the hat, and the other lists hold that slot's icon, count label, and
 * appear and disappear animations. gameReset must run first to create the lists. After that,
 * addHat opens slots, activationHat places pending hats, turnCount moves them, and remove and
 * undoRemove end them. The animations report back through checkCreateEnter and checkRemoveEnter,
 * which recover the slot from the animation object's name.
 */
using UnityEngine;
using System.Collections.Generic;
using SmoothMoves;

/// <summary>
/// 중절모 효과 컨트롤러
/// </summary>
public class HatEffectController : MonoBehaviour {
	private List<int> hatList;
	private List<CardData> hatCardList;
	private List<GameObject> hatEffectList;
	private List<bool> activation;
	
	public List<GameObject> HatAniPrefab;
	public List<BoneAnimation> _HatAni;
	public List<GameObject> HatAniClosePrefab; // 중절모 제거하기
	public List<BoneAnimation> _HatCloseAni;
	public List<GameObject> HatIcon;
	public List<GameObject> HatCount;
	
	public void gameReset () {
		if (hatList != null) {
			hatList.Clear ();
		}
		if (hatCardList != null) {
			hatCardList.Clear ();
		}
		if (hatEffectList != null) {
			hatEffectList.Clear ();
		}
		if (activation != null) 
		{
			activation.Clear ();
		}
		if (HatAniPrefab != null) {
			HatAniPrefab.Clear();
		}
		if (_HatAni != null) {
			_HatAni.Clear();
		}
		if (HatAniClosePrefab != null) {
			HatAniClosePrefab.Clear();
		}
		if (_HatCloseAni != null) {
			_HatCloseAni.Clear();
		}
		if (HatIcon != null) {
			HatIcon.Clear();
		}
		if (HatCount != null) {
			HatCount.Clear();
		}
		// Clearing before reallocating also empties the old lists for anything else still holding
		// them, including lists assigned in the Inspector.
		hatList = new List<int> ();
		hatCardList = new List<CardData> ();
		hatEffectList = new List<GameObject> ();
		activation = new List<bool>();
		HatAniPrefab = new List<GameObject>();
		_HatAni = new List<BoneAnimation>();
		HatAniClosePrefab = new List<GameObject> ();
		_HatCloseAni = new List<BoneAnimation> ();
		HatIcon = new List<GameObject>();
		HatCount = new List<GameObject>();
	}
	
	/// <summary>
	/// - 활성화로 바뀔놈들 다시세팅
	/// - 새로 게임스타트 할 때, 위치 정해져있던 카드 중 눈에 보이는 카드중 하나가 치워질 때
	/// </summary>
	public void activationHat () {
		// Only slots still flagged by addHat are handled, and each flag is cleared afterward, so a
		// second call does nothing until addHat runs again.
		List<CardData> temp = getActivationCard();		
		if (activation != null) {
			for (int i = 0; i < activation.Count; i++) {
				if (activation [i]) {
					// If neither the slot's card nor the matching Game.m_card entry has a hat yet,
					// the hat goes on its preset card; otherwise the slot gets a random free card
					// from getActivationCard.
					if (!hatCardList [i].isHat && !Game.m_card[Game.getcard(hatCardList [i].m_posX, hatCardList [i].m_posY, hatCardList [i].m_posZ)].isHat) {
						startHat (i); // 게임 시작할 때부터 중절모가 있던 놈들
					} else { // 새로 생성시켜주기
						createHat (temp, i);
					}
					activation [i] = false;
				}
			}
		}
	}
	
	/// <summary>
	/// 원래 위치가 정해진 중절모 추가시키기(게임 시작할 때, 엔딩애니메이션 중 추가)
	/// - 게임 시작 & 엔딩애니메이션에서만 추가
	/// </summary>
	public void addHat (CardData card, int count) {	
		// The card is swapped for the Game.m_card entry at the same position, so the stored card
		// is the one that other lookups see.
		card = Game.m_card[Game.getcard(card.m_posX, card.m_posY, card.m_posZ)];
		hatList.Add (count);	
		hatCardList.Add (card);				
		hatEffectList.Add(null);						
		HatAniPrefab.Add(null);
		_HatAni.Add (null);
		HatAniClosePrefab.Add(null);
		_HatCloseAni.Add (null);
		HatIcon.Add (null);
		HatCount.Add (null);
		activation.Add(true);
	}
	/// <summary>
	/// - 카드가 제거 되었을 때
	/// </summary>
	public void remove (CardData card) {
		for (int i = 0; i < hatCardList.Count; i++) {
			try {
				// Slots are matched by position index. A vacant slot with a null card throws, the
				// catch skips it, and its count is kept.
				if (Game.getcard (hatCardList [i].m_posX, hatCardList [i].m_posY, hatCardList [i].m_posZ) == Game.getcard (card.m_posX, card.m_posY, card.m_posZ)) {
					removeHat (i);
					// A count of 0 stops turnCount from placing this hat again, because it only
					// recreates slots whose count stays above zero.
					hatList[i] = 0;
				}
			} catch (System.Exception) {
			}
		}
	}
	
	/// <summary>
	/// 카드 undo 시 중절모 제거해주기
	/// </summary>
	public void undoRemove () {
		for (int i = 0; i < hatCardList.Count; i++) {
			try {
				// A hat on a card that no longer passes CheckCardActivation after the undo is
				// removed, and its count is set to 0.
				if (!SolitaireUtil.CheckCardActivation(hatCardList[i].m_posX, hatCardList[i].m_posY, hatCardList[i].m_posZ)) {
					removeHat (i);
					hatList[i] = 0;
				}
			} catch (System.Exception) {
			}
		}
	}
	/// <summary>
	/// 턴이 지나갈 때 마다(스테이지 초기화 할 때)
	/// </summary>
	public void turnCount () {
		// The candidate pool is built once, before any slot moves, so all slots draw from the same
		// list; createHat skips cards another slot has just marked, because startHat flags those
		// same objects.
		List<CardData> temp = getActivationCard();		
		for (int i = 0; i < hatList.Count; i++) {
			try {
				// removeHat catches its own exceptions, so even a vacant slot counts down here. A
				// hat added with 3 is recreated after the first and second turns (counts 2 and 1)
				// and is gone after the third (count 0).
				removeHat (i);
				hatList[i]--; // 턴 감소						
			} catch (System.Exception) {
			}
			if (hatList[i] > 0) { // 턴이 남았으면
				createHat (temp, i);
			}
		}
	}
	
	#region private
	private void createHat (List<CardData> temp, int i) {
		// Draws only from cards without a hat; when none is left the slot stays vacant.
		List<CardData> free = temp.FindAll (c => !c.isHat && !Game.m_card[Game.getcard(c.m_posX, c.m_posY, c.m_posZ)].isHat);
		if (free.Count == 0) {
			hatCardList [i] = null;
			return;
		}
		int random = UnityEngine.Random.Range (0, free.Count);
		CardData ran = free [random];
		hatCardList [i] = ran;
		startHat (i);
	}
	
	private void startHat (int i) {			
		// The flag is set both on the slot's CardData and on the Game.m_card entry at its
		// position, and activationHat and createHat check both.
		hatCardList [i].isHat = true;
		Game.m_card[Game.getcard(hatCardList [i].m_posX, hatCardList [i].m_posY, hatCardList [i].m_posZ)].isHat = true;
		// 중절모 효과
		hatEffectList [i] = createHatEffect (hatCardList [i], i);
	}
	
	private void removeHat (int i) {
		try {
			// For a vacant slot this line throws and the catch leaves everything unchanged.
			// Otherwise both flags are cleared, the disappear animation starts and the slot is
			// emptied.
			hatCardList [i].isHat = false;
			Game.m_card[Game.getcard(hatCardList [i].m_posX, hatCardList [i].m_posY, hatCardList [i].m_posZ)].isHat = false;
			
			// 중절모 효과 지워주기
			removeHatEffect (hatCardList [i], i);	
			hatCardList[i] = null;
		} catch (System.Exception) {
		}
	}
		
	private GameObject createHatEffect (CardData card, int i) {
		if(HatIcon[i] != null){
			c_util.RemoveSprite(HatIcon[i]);	
		}		
		HatIcon[i] = c_util.LoadCardPrefab (Game.spMapCards[Game.getcard(card.m_posX, card.m_posY, card.m_posZ)].name, "InGame/tk2d/hatmove", Game.spMapCards[Game.getcard(card.m_posX, card.m_posY, card.m_posZ)].name);
		HatIcon[i].SetActive(true);
		HatIcon[i].transform.localPosition = new Vector3(0f, 0f, -1.0f);
		HatIcon[i].transform.rotation = Quaternion.Euler(0f, 0f, 0f);		
		HatIcon[i].transform.localScale = new Vector3(HatIcon[i].transform.localScale.x*game.define.CONST_VALUE.SCALE_X,  HatIcon[i].transform.localScale.y*game.define.CONST_VALUE.SCALE_Y, 1.0f);
		// The icon sits under the card's map sprite and is named "hatmove_" plus the slot, for
		// example "hatmove_2", which lets HatCount be found by its path below the card.
		HatIcon [i].name = "hatmove_" + i;
		HatCount [i] = GameObject.Find (Game.spMapCards [Game.getcard (card.m_posX, card.m_posY, card.m_posZ)].name + "/" + HatIcon [i].name + "/txt_hatcount");		
		try{	
			if(hatList[i]!= 0){
				HatCount [i].GetComponent<UILabel>().text = hatList[i].ToString ();
			}
		} catch (System.Exception) {
		}
		// The icon stays hidden until the appear animation raises "hat_appear_end", at which point
		// checkCreateEnter shows it.
		HatIcon[i].SetActive(false);
		if(HatAniPrefab[i]!= null){
			GameObject.DestroyObject(_HatAni[i]);
			c_util.RemoveSprite(HatAniPrefab[i]);
			HatAniPrefab[i] = null;
		}
		if (HatAniPrefab[i] == null) {
			HatAniPrefab [i] = c_util.LoadSmoothMoves ("obstacle_hat");
			_HatAni [i] = HatAniPrefab [i].GetComponent<BoneAnimation> ();		
			_HatAni [i].CrossFade ("hat_appear");
			_HatAni [i].transform.parent = Game.spMapCards [Game.getcard (card.m_posX, card.m_posY, card.m_posZ)].transform;
			_HatAni [i].transform.localPosition = new Vector3 (0f, 3f, -0.3f);
			_HatAni [i].transform.rotation = Quaternion.Euler (0f, 0f, 0f);
			// checkCreateEnter parses the slot number from this name to find the slot again.
			_HatAni [i].name = "hatmoveAni_" + i;
			_HatAni [i].RegisterUserTriggerDelegate (checkCreateEnter);
			_HatAni [i].RegisterColliderTriggerDelegate (LiveColliderTrigger);
		}
		return HatAniPrefab[i];
	}
	
	private GameObject removeHatEffect (CardData card, int i) {		
		if(HatCount[i] != null){
			
			c_util.RemoveSprite(HatCount[i]);
			
		}
		if(HatIcon[i] != null){
			c_util.RemoveSprite(HatIcon[i]);
			
		}
		if (HatAniClosePrefab[i] != null) {
			GameObject.DestroyObject(_HatCloseAni[i]);
			c_util.RemoveSprite(HatAniClosePrefab[i]);
		}
		if (HatAniClosePrefab [i] == null) {
			HatAniClosePrefab[i] = c_util.LoadSmoothMoves ("obstacle_hat");
			_HatCloseAni[i] = HatAniClosePrefab[i].GetComponent<BoneAnimation> ();		
			_HatCloseAni[i].CrossFade ("hat_disappear");		
			_HatCloseAni[i].transform.parent = Game.spMapCards [Game.getcard (card.m_posX, card.m_posY, card.m_posZ)].transform;
			_HatCloseAni[i].transform.localPosition = new Vector3 (0f, 3f, -3f);
			_HatCloseAni[i].transform.rotation = Quaternion.Euler (0f, 0f, 0f);
			// The "hatremoveAni_" prefix plus the slot number lets checkRemoveEnter recover the
			// slot when "hat_disappear_end" fires.
			_HatCloseAni[i].name = "hatremoveAni_" + i;
			_HatCloseAni[i].RegisterUserTriggerDelegate (checkRemoveEnter);
			_HatCloseAni [i].RegisterColliderTriggerDelegate (LiveColliderTrigger);
		}
		return HatAniClosePrefab[i];
	}
	
	/// <summary>
	/// Collects the cards that are removable and pass CheckCardActivation, looked up through
	/// Game.m_cardMapData; createHat picks new hat positions from this pool.
	/// </summary>
	private List<CardData> getActivationCard () {	
		CardData data = new CardData ();
		List<CardData> temp = new List<CardData>();
		for (int i = 0; i < Game.m_cardDataArr.Count; i++) {
			if (Game.m_cardDataArr [i] != null) {
				object oo = Game.m_cardDataArr [i];
				data = Game.m_cardMapData[oo] as CardData;
			}
			if (data.m_isremoveable && SolitaireUtil.CheckCardActivation (data.m_posX, data.m_posY, data.m_posZ)) {
				temp.Add (data);
			}
		}
		return temp;
	}
	#endregion
	
	public void LiveColliderTrigger( ColliderTriggerEvent ctEvent )
	{
		c_util.G_LOG("  ctEvent.tag  " + ctEvent.tag);
		if(ctEvent.tag =="Attack")
		{	
			c_util.G_LOG(" Attack ");
			if (ctEvent.triggerType == ColliderTriggerEvent.TRIGGER_TYPE.triggerEnter)
			{		
				
			}	
		}
	}

	private void checkCreateEnter(UserTriggerEvent utEvent) {
		if(utEvent.tag == "hat_appear_end") {
			// The event comes from a sprite three levels below the animation object, whose name is
			// "hatmoveAni_" plus the slot; for "hatmoveAni_4" the substring is "4", so i is 4.
			int i = int.Parse(utEvent.spriteTransform.parent.transform.parent.transform.parent.name.Substring("hatmoveAni_".Length));
			if (HatIcon [i] != null) {
				HatIcon [i].SetActive (true);
				if (hatCardList [i] != null) {
					Game.spMapCards [Game.getcard (hatCardList [i].m_posX, hatCardList [i].m_posY, hatCardList [i].m_posZ)].transform.rotation = Quaternion.Euler (0f, 0f, 0f);
				}
				HatIcon [i].transform.rotation = Quaternion.Euler (0f, 0f, 0f);
				try {
					HatCount [i] = GameObject.Find (HatIcon [i].name + "/txt_hatcount");
					HatCount [i].GetComponent<UILabel> ().text = hatList [i].ToString ();
				} catch (System.Exception) {
				}
			} else {
				if(HatCount [i] != null){c_util.RemoveSprite (HatCount [i]);}
				if(HatIcon [i] != null){c_util.RemoveSprite (HatIcon [i]);}
			}
			
			// Once the appear animation has ended it is destroyed, and setHatCount then refreshes
			// the labels of every slot.
			if(HatAniPrefab[i]!= null){
				GameObject.DestroyObject(_HatAni[i]);
				c_util.RemoveSprite(HatAniPrefab[i]);
			}
			
			setHatCount();
		}
	}

	private void checkRemoveEnter(UserTriggerEvent utEvent) {
		if(utEvent.tag == "hat_disappear_end") {
			// Uses the same name parsing as checkCreateEnter, with the "hatremoveAni_" prefix.
			int i = int.Parse(utEvent.spriteTransform.parent.transform.parent.transform.parent.name.Substring("hatremoveAni_".Length));
			if(HatAniClosePrefab[i]!= null){
				GameObject.DestroyObject(_HatCloseAni[i]);
				c_util.RemoveSprite(HatAniClosePrefab[i]);
			}
			setHatCount();
		}
	}
	
	/// <summary>
	/// Shows the icon and rewrites the label of every slot whose count is nonzero and whose icon
	/// exists; failed label lookups are ignored.
	/// </summary>
	public void setHatCount(){
		for (int i = 0; i < hatList.Count; i++) {		
			if(hatList[i] != 0){
				if (HatIcon [i] != null) {
					HatIcon [i].SetActive (true);
					try {
						HatCount [i] = GameObject.Find (HatIcon [i].name + "/txt_hatcount");
						HatCount [i].GetComponent<UILabel> ().text = hatList [i].ToString ();
					} catch (System.Exception) {
					}
				} else {
					if(HatCount [i] != null){c_util.RemoveSprite (HatCount [i]);}
					if(HatIcon [i] != null){c_util.RemoveSprite (HatIcon [i]);}
				}
			}
			
		}
	}
}
