/*
 * Holds the state and visuals of one solitaire board card: its grid position, type, number, red or
 * blue color, and the sprites and bone animations drawn on its card object in Game.spMapCards.
 * init fills the data and chooses or draws the number, beltsetting draws the obstacle ribbon, and
 * soldierSetting reveals or hides the card, creating knight and effect animations through
 * getSoldier. Animation trigger callbacks later swap those animations for static sprites through
 * the RemoveAni methods, and RemoveAniAll tears everything down. Remain-card, score-label and
 * timer-card methods work through parallel lists, counters and per-card timer bars shared with
 * Game. Obstacle branches cast this to a subclass chosen by m_type, so m_type must match the
 * runtime type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using game.define;

public class CardData{

	/// <summary>
	/// Grid coordinates of the card. Game.getcard(x, y, z) turns them into the index used for
	/// Game.spMapCards and Game.m_card, and scoreTextEffect turns x and y into a screen position.
	/// </summary>
	public int m_posX;
	public int m_posY;
	public int m_posZ;
	/// <summary>
	/// Card kind, compared against CardCommon obstacle constants. beltsetting, getSoldier and the
	/// trigger handlers cast this to the subclass that matches it.
	/// </summary>
	public int m_type;
	/// <summary>
	/// Card number set by init: taken from _value, drawn from the deck for random cards, or forced
	/// to the joker number. refreshCardState treats CardCommon.EMPTY as not removable.
	/// </summary>
	public int m_value;
	public int m_rotation;
	/// <summary>
	/// Ribbon sprite created by beltsetting. A blind call hides it rather than destroying it, and
	/// later calls re-show the stored object with SetActive(true) instead of loading it again.
	/// </summary>
	public GameObject m_flcard;
	/// <summary>
	/// Secondary ribbon object, such as the number child found under the count or plus-move ribbon
	/// prefab.
	/// </summary>
	public GameObject m_flcard2;
	/// <summary>
	/// Label for the ordinary floating score. Only the latest one is held here, and effectEnd
	/// removes it.
	/// </summary>
	public GameObject m_flnumbereffect ;
	//블라인드 
	public List<int> m_obstacleArr;
	
	//mission 카드
	public bool m_isMissionCard;
	//long카드 
	public bool m_isEvertCard;
	//시간 카드 
	public bool m_isTimerCard = false;
	public bool m_isTimerCardData = false;  //undo 용 시간카드
	/// <summary>
	/// Timer bar prefab created by TimerCardSetting. TimerCardvalue finds its colored children by a
	/// path built from this object's name.
	/// </summary>
	private GameObject m_fltimer ;
	
	//그룹 카드 
	public bool m_isActivation;
	// 카드 타입
	public static string RED_CARD = "red_";
	public static string BLUE_CARD = "blue_";
	/// <summary>
	/// Cleared by refreshCardState when the number is CardCommon.EMPTY, and set again for any other
	/// number or after an undo. saveremoveable writes it directly.
	/// </summary>
	public bool m_isremoveable = true;
	//흔들림 처리 boolean 
	public bool IS_PLAYING_SWING_MOTION = false;
	//특수카드 구분 
	public bool m_isSPCard = false;
	/// <summary>
	/// Holds RED_CARD or BLUE_CARD. It is compared with ==, which compares string values, and
	/// getSoldier uses the red motions only when it equals RED_CARD.
	/// </summary>
	public string m_cardColor;
	public CardEventManager C_CardEventManager;
	/// <summary>
	/// Overlay sprites loaded after an animation finishes, such as the lock, count, plus-move or
	/// card-mask images. Every RemoveAni variant that loads into these fields removes the previous
	/// object first.
	/// </summary>
	public GameObject flcard;
	public GameObject flcard2;
	public tk2dSprite spSoldier; //고유 키가 있는 카드는 여기에 설정 ex) 14 , 2 ,3  ,1 
	public GameObject SoldierAniPrefab;
	public GameObject SoldierAniPrefab1;
	/// <summary>
	/// Slot-zero animation for the obstacle effect, such as lock, count, twin or shield. Its prefab
	/// field is tested for null everywhere so it is created only once, and RemoveAni destroys it
	/// and nulls both fields so it can be created again.
	/// </summary>
	public SmoothMoves.BoneAnimation _SoldierAni;
	/// <summary>
	/// Slot-one animation, mostly the knight standing on the card. It is kept separate so an
	/// obstacle effect and the knight can play at the same time.
	/// </summary>
	public SmoothMoves.BoneAnimation _SoldierAni1;
	public GameObject GoSoldierBefore;
	public GameObject GoSoldierAfter;
	public GameObject GoSoldierMask;
	public GameObject GoSoldierCenter;
	/// <summary>
	/// Exposure flag stored by soldierSetting. getSoldier creates animations only while it is true.
	/// </summary>
	public bool testbool;

	/// <summary>
	/// When true, getSoldier skips creating the shield animation for both colors.
	/// </summary>
	public bool playShield;
	public GameObject MissionAniPrefab; //hint 카드 
	public GameObject SoldierHighLightPrefab; //hint 카드
	public bool m_isbRemove = false;
	public bool m_isUndo = false ;
	//remainDeck 
	public bool m_isComboRabit;
	/// <summary>
	/// Seconds left on a timer card. TimerCardvalue divides it by 20 to get the bar fill, and
	/// TimerCardSetting resets it to 20.
	/// </summary>
	public float m_TimerTime = 20f;
	/// <summary>
	/// Score labels for remain-card effects. They are indexed by nFlnumberCount when created and by
	/// neffectEnd when removed, and remainCardEffect adds a null slot before each label so the
	/// index exists.
	/// </summary>
	public List<GameObject> spFlnumberEffect;
	public int nFlnumberCount = 0;
	
	//시간 카드가 twin에서 사라질때 유효하기 위해 설정 
	public bool b_TwinCardUndo=false;
	public bool isHat;
	/// <summary>
	/// Creates the event manager and the empty list that scoreTextEffect indexes into, then runs
	/// addEventHandlers.
	/// </summary>
	public CardData()
	{
		if (C_CardEventManager == null)
		{
			C_CardEventManager = new CardEventManager ( );
		}
		
		if (spFlnumberEffect == null) {
			spFlnumberEffect = new List<GameObject>( );
		}
		
		// This calls a virtual method from the constructor, so a subclass override of ClickOn runs
		// before the subclass constructor body has executed.
		addEventHandlers ( );
	}
	
	/// <summary>
	/// Clicks only when Game.mouseDown is already true; otherwise it does nothing.
	/// </summary>
	public void addEventHandlers ( )
	{
		if (Game.mouseDown)
			ClickOn ( );
	}
	
	/// <summary>
	/// Clears the timer bar and timer flags by way of enterFrameListener and removeTimerObj.
	/// </summary>
	public void removeEventHandlers ( )
	{
		enterFrameListener ( );
	}
	
	public virtual void ClickOn ( )
	{
		Game.pointerExposeSetting ( );
	}
	
	
	/// <summary>
	/// Fills the card data after the board slot and its display object are set up. The color is
	/// always random here because setCardColor receives no argument, and mcInit removes any ribbon
	/// left from an earlier use before the number is chosen.
	/// </summary>
	public void init (int _x ,int _y ,int _z , int _type, int _value,bool _isMissionCard = false,bool _isEvertCard = false){
		//card[n][cardData]와 display object의 이벤트 발생 후 데이터 설정 
		m_posX = _x;
		m_posY = _y;
		m_posZ = _z;
		
		m_type = _type;
		m_isMissionCard = _isMissionCard;
		//long버튼 생김 
		m_isEvertCard = _isEvertCard;
		//random_3일경우 규칙에 따른 일반카드 출력하기위해 
		setCardColor ();
		// Runs after m_isEvertCard is set above, so flip mode can override it to false.
		evertCardSetting(_isEvertCard);
		
		mcInit( );

		// Example: _type 259 gets the joker number whatever _value is, and no deck call is made.
		// An ordinary type with _value equal to CARD_NUMBER_RANDOM draws from the deck through
		// getCardNum. Any other ordinary value is first passed to removeCardNum and then kept as
		// the number.
		switch ( m_type )
		{
			case 259:
				m_value = CardCommon.CARD_NUMBER_JOKER;
				break;

			default:
				// Joker and shuffle types skip removeCardNum, but the branch below still assigns
				// their number from _value or from the deck.
				if(m_type != CardCommon.TYPE_JOKER_CARD && m_type != CardCommon.TYPE_SHUFFLE_CARD && _value != CardCommon.CARD_NUMBER_RANDOM){
					//1,2,3번에서 발생하는 일반 카드는 카드 데크 사용하지 않음
					Game.C_gameData.removeCardNum ( _value );
				}
				if (_value == CardCommon.CARD_NUMBER_RANDOM) {
					m_value = Game.C_gameData.getCardNum ( );
				}	else {
					m_value = _value;
				}
				break;
		}
		// Runs last so removability reflects the number just assigned.
		refreshCardState();
	}
	
	/// <summary>
	/// Virtual so subclasses can replace it. soldierSetting calls it with false when the card is
	/// exposed, which clears the flag.
	/// </summary>
	protected virtual void evertCardSetting(bool _isEvertCard){

		m_isEvertCard = Game.C_gameData.m_IsFlip ? false : _isEvertCard;


	}
	
	/// <summary>
	/// Ribbons from an earlier init are removed whatever their type.
	/// </summary>
	public void  mcInit (){
		c_util.RemoveSprite(m_flcard);
		c_util.RemoveSprite(m_flcard2);
	}
	
	/// <summary>
	/// Draws the obstacle ribbon on the card object at Game.spMapCards[Game.m_obstacleIdx], so the
	/// caller must point m_obstacleIdx at this card first. Each type either loads its sprite once
	/// or re-shows the stored one. When _isBlind is true, both ribbon objects are only hidden and
	/// nothing is loaded.
	/// </summary>
	public void beltsetting (bool _isBlind){
		string spriteName = null;
		if (!_isBlind) {
		switch (this.m_type){
			case CardCommon.OBSTACLE_LOCK :
					
					// The lock color comes from the subclass effect key, which is parsed as an
					// integer on each test. int.Parse throws if the key is not numeric, and a key
					// matching none of KEY1 to KEY5 leaves spriteName null.
					if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY1) {
						spriteName = "obstacle2_backcard_lock";
					} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY2) {
						spriteName = "stage_11_pink_lock";
					} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY3) {
						spriteName = "stage_11_green_lock";
					} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY4) {
						spriteName = "stage_11_blue_lock";
					} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY5) {
						spriteName = "stage_11_orange_lock";
					}

					if(this.m_flcard == null){
						//object, spriteName  , scale 
						this.m_flcard = c_util.LoadSprite( 0, spriteName);
					}
					else{ 
						// On the re-show path, any flcard overlay left by an earlier overlay
						// method is removed before the ribbon is activated.
						if( flcard != null){
							c_util.RemoveSprite( flcard );
						}
 
						m_flcard.SetActive(true);
					  
					}
					break;
			
			case CardCommon.OBSTACLE_KEY :

					if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY1) {
						spriteName = "obstacle2_backcard";
					} else if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY2) {
						spriteName = "stage_11_pink_backcard";
					} else if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY3) {
						spriteName = "stage_11_green_backcard";
					} else if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY4) {
						spriteName = "stage_11_blue_backcard";
					} else if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY5) {
						spriteName = "stage_11_orange_backcard";
					}



					if (this.m_flcard == null) {
						this.m_flcard = c_util.LoadSprite( 0, spriteName);
					} else {
						m_flcard.SetActive(true);
						
					}
					break;
			
			
			
			// Rock cards get no ribbon here. Their look comes only from the slot-one animation in
			// getSoldier.
			case CardCommon.OBSTACLE_ROCK :
					break;

			case CardCommon.OBSTACLE_TWIN :
					if (this.m_flcard == null) {
						m_flcard = c_util.LoadSprite( 0, "obstacle3_backcard");
					} else {
						m_flcard.SetActive(true);
					}
					break;
			
			// Sunflower, bomb and change-reverse types call the subclass otherObjectSetting before
			// their ribbon is handled.
			case CardCommon.OBSTACLE_SUNFLOWER :
					((ChangeCard)this).otherObjectSetting ();
					if (this.m_flcard == null) {
						this.m_flcard = c_util.LoadSprite( 0, "ribbon_sunflower");
					} else {
						m_flcard.SetActive(true);
					}
					break;
			
			case CardCommon.OBSTACLE_SHIELD :
					if (this.m_flcard == null) {
						this.m_flcard = c_util.LoadSprite(0, "obstacle2_backcard_shield") ;
						this.m_flcard.name = "shield";
					} else {
						m_flcard.SetActive(true);
					}
					break;
			
			

			case CardCommon.OBSTACLE_JOKER :
					if (this.m_flcard == null) {
						this.m_flcard = c_util.LoadSprite( 0, "obstacle13_ribbon");
						this.m_flcard.name = "joker";
					} else {
						m_flcard.SetActive(true);
					}
					break;
					
			case CardCommon.OBSTACLE_BOMB :
					((BombCard)this).otherObjectSetting ();
					if (this.m_flcard == null) {
						this.m_flcard = c_util.LoadSprite(0, "Mc_bomm_ribbon");
					} else {
						m_flcard.SetActive(true);
					}
					break;

			case CardCommon.OBSTACLE_GOLD_CARD :
					
					if (this.m_flcard == null) {
						// In flip mode the gold card gets a grey-tinted animation instead of a
						// ribbon. m_flcard then stays null, so the positioning block below is
						// skipped, and getSoldier later sets the tint back to white when it finds
						// this animation.
						if (Game.C_gameData.m_IsFlip) {
							//룰 렛에서 뒤집기 옵션 걸렸을 때에는 목표가 kning  구분되서 포텐시티 발생
							if (SoldierAniPrefab==null) {
								//constSceneInit에서 설정하려면  cardset.swf 로딩 끝나야 설정이 되지만  카드를 셋트 할때 kning
								//이미 this.spCard에 박혔음 
								SoldierAniPrefab = c_util.LoadSmoothMoves( "e_card_gold" ) ;
								_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
								_SoldierAni.CrossFade( ("e_card_gold") ) ;
								_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
								_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
								_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
								_SoldierAni.mMeshColor = new Color(0.7f, 0.7f, 0.7f, 1.0f);

							}
						}else{
							this.m_flcard = c_util.LoadSprite( 0, "obj_card_gold");
							m_flcard.name="gold";
						}
					} else {
						m_flcard.SetActive(true);
					}
					break;				

			
			case CardCommon.OBSTACLE_COUNT :
					
					if (this.m_flcard == null) {
						
						// Count ribbons come from a prefab placed under the card object's name.
						// The number child is then found by the path card/ribbon/count_number,
						// built from the two object names.
						this.m_flcard = c_util.LoadCardPrefab(Game.spMapCards[Game.m_obstacleIdx].name,
	                     							          "InGame/tk2d/ribbon_count", 
							                                  Game.spMapCards[Game.m_obstacleIdx].name);
						this.m_flcard.SetActive(true);
						
						
						this.m_flcard2 = GameObject.Find(Game.spMapCards[Game.m_obstacleIdx].name + "/" +  m_flcard.name + "/count_number");
					
					} else {
						m_flcard.SetActive(true);
					}
					
					break;
			
			
			
			case CardCommon.OBSTACLE_RANDOM :
					if (this.m_flcard == null) {
						this.m_flcard = c_util.LoadSprite( 0, "obstacle_ribbon_random");
						this.m_flcard.name="random";
					} else {
						m_flcard.SetActive(true);
					}
					break;
			
			
			
			case CardCommon.OBSTACLE_BRUSH :
					if (this.m_flcard == null) {
						this.m_flcard = c_util.LoadSprite( 0, "obstacle_ribbon_brush");
						this.m_flcard.name = "brush";
					} else {
						m_flcard.SetActive(true);
					}
					break;
			
			case CardCommon.OBSTACLE_CHANGEREVERSE :
					// otherObjectSetting may already create m_flcard, so the null test is repeated
					// before the moonflower ribbon is loaded.
					if (this.m_flcard == null) {
						((ChangeReverseCard)this).otherObjectSetting ();
						if (this.m_flcard == null) {
							this.m_flcard = c_util.LoadSprite(0, "obstacle_ribbon_moonflower");
							this.m_flcard.name = "changereverse";
						} else {
							m_flcard.SetActive(true);
						}
					} else {
						m_flcard.SetActive(true);
					}
					break;
			
			case CardCommon.OBSTACLE_PLUSMOVE :
					
					if (this.m_flcard == null) {
						
						
						// Both the plus-move prefab's sprite and its num child are set here. The
						// number sprite name is the base name plus _plusCount; for example, 3
						// gives obstacle_plusmove_num3.
						this.m_flcard = c_util.LoadCardPrefab(Game.spMapCards[Game.m_obstacleIdx].name,
	                     							          "InGame/tk2d/plusmove", 
							                                  Game.spMapCards[Game.m_obstacleIdx].name);
						this.m_flcard.SetActive(true);
						m_flcard.GetComponentInChildren<tk2dSprite>().SetSprite("obstacle_ribbon_plusmove");



						this.m_flcard2 = GameObject.Find(Game.spMapCards[Game.m_obstacleIdx].name + "/" +  m_flcard.name + "/num");
						
						this.m_flcard2.GetComponentInChildren<tk2dSprite>().SetSprite("obstacle_plusmove_num" + ((PlusCard)this)._plusCount);
						this.m_flcard2.transform.localPosition = new Vector3(2f, 5f, 0);

					
					} else {
						m_flcard.SetActive(true);
					}
					break;
			
			case CardCommon.OBSTACLE_LOCK_2 :
					if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY1) {
						spriteName = "obstacle_ribbon_lock2";
					} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY2) {
						spriteName = "obstacle_ribbon_lock2_pink";
					} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY3) {
						spriteName = "obstacle_ribbon_lock2_green";
					} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY4) {
						spriteName = "obstacle_ribbon_lock2_blue";
					} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY5) {
						spriteName = "obstacle_ribbon_lock2_orange";
						
						
					}


					if (this.m_flcard == null) {
						this.m_flcard = c_util.LoadSprite(1,spriteName );
					} else {
						m_flcard.SetActive(true);
					}
					
					break;
			
			
			case CardCommon.OBSTACLE_CARPET :
					if (this.m_flcard == null) {
						this.m_flcard = c_util.LoadSprite( 1, "obstacle_ribbon_carpet");
						this.m_flcard.name = "carpet";
					} else {
						m_flcard.SetActive(true);
					}
					break;
			
			
			
			
			case CardCommon.OBSTACLE_CHANGE :
					if (this.m_flcard == null) {
						this.m_flcard = c_util.LoadSprite(0, "obstacle_ribbon_flip");
						this.m_flcard.name="invert";
					} else {
						if (flcard != null) {
							c_util.RemoveSprite(flcard);
						}
						m_flcard.SetActive(true);
					}
					break;
			
			case CardCommon.OBSTACLE_KNIFE :
			
					if (this.m_flcard == null) {
						this.m_flcard = c_util.LoadSprite( 1, "obstacle_knife");
						this.m_flcard.name = "knife";
					} else {
						m_flcard.SetActive(true);
					}
					break;
			
			
			case CardCommon.OBSTACLE_HAT :
					// Once the hat has been created, this case is skipped entirely, so no hat
					// ribbon is loaded or re-shown.
					if (((HatCard)this).isHatCreate == false) {
						if (this.m_flcard == null) {
							this.m_flcard = c_util.LoadSprite( 1, "obstacle_ribbon_hat");
							this.m_flcard.name="hat";
						} else {
							m_flcard.SetActive(true);
						}
					}
					break;
			default :
					break;
			

		}

		// Runs after the type switch, so a mission card gets the crown ribbon and the hint
		// animation only when no type ribbon was set.
		if (this.m_isMissionCard) {
			if (this.m_flcard == null) {
				//imgae카드와 다른점은 id위치에 차이도 없고 레벨 에디터에서만 활용됨 
				this.m_flcard = c_util.LoadSprite( 0, "ribbon_crown");
				this.m_flcard.name = "mission";
				
				//현재 오브젝트 위치가 화면 보다 아래에 있기 때문에 Hierarchy안으로 올림 
				MissionAniPrefab = c_util.LoadCardAniPrefab("tk2dCamera","InGame/tk2d/e_cade_missionhint", "tk2dCamera") ;
				MissionAniPrefab.SetActive(true);
				MissionAniPrefab.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
				MissionAniPrefab.transform.localPosition = new Vector3(0.0f, 0.0f , 0.0f );		
				MissionAniPrefab.transform.rotation = Quaternion.Euler(0, 0, 0);
				
			} else {
				m_flcard.SetActive(true);
			}
		}
		
		// Example: a brush card lands at local (11, 27, -0.5) with its scale reset to 1, a gold
		// card at (0, 0, -0.5), and any other type, such as lock or key, at (15, 33, -0.5).
		if (this.m_flcard != null) {
			//z는 beltposition 통해서 애니메이션에서 처리 
			this.m_flcard.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
			if (this.m_type == CardCommon.OBSTACLE_GOLD_CARD) {
				this.m_flcard.transform.localPosition = new Vector3(0f, 0, -5f/10);
			}else if (this.m_type == CardCommon.OBSTACLE_COUNT||
				this.m_type == CardCommon.OBSTACLE_RANDOM||
				this.m_type == CardCommon.OBSTACLE_BRUSH ||
				this.m_type == CardCommon.OBSTACLE_CHANGEREVERSE ||
				this.m_type == CardCommon.OBSTACLE_PLUSMOVE ||
				this.m_type == CardCommon.OBSTACLE_LOCK_2 ||
				this.m_type == CardCommon.OBSTACLE_CARPET ||
				this.m_type == CardCommon.OBSTACLE_CHANGE ||
				this.m_type == CardCommon.OBSTACLE_HAT){
				this.m_flcard.transform.localPosition = new Vector3(11f, 27f, -5f/10 );
				this.m_flcard.transform.localScale = new Vector3(1 , 1, 1);
			} else{
				this.m_flcard.transform.localPosition = new Vector3(15f, 33f, -5f/10 );
			}
		}
		} else {
			// The blind path hides both ribbons but keeps the objects, so the next unblinded call
			// re-shows them without reloading.
			if (this.m_flcard != null) {
				m_flcard.SetActive(false);
			}
			if (this.m_flcard2 != null) {
				m_flcard2.SetActive(false);
			}
		}
		
	} 
	
	/// <summary>
	/// Reveals or hides the card's obstacle art. testbool must be stored before getSoldier runs,
	/// because getSoldier creates animations only while it is true; blindSetting then sets the
	/// ribbon layers. When hiding, both animation slots are destroyed except on gold cards, and the
	/// closing switch lets each obstacle subclass update its extra objects for the new state.
	/// </summary>
	public virtual void soldierSetting (bool _isExpose)
	{
		testbool = _isExpose ;
		
		GameObject Soldier = getSoldier ( ); 
		
		blindSetting (! _isExpose);
		
		//오픈 하면 
		if(_isExpose == true)
		{
			// An exposed card can no longer be an evert card.
			evertCardSetting(false);
		}
		
		if(_isExpose){
			
		}else{
			// Gold cards keep their animation while hidden. getSoldier reuses it and only resets
			// its color.
			if(this.m_type != CardCommon.OBSTACLE_GOLD_CARD){
				if( SoldierAniPrefab != null){
					//삭제  후  null 처리
					UnityEngine.Object.DestroyObject(_SoldierAni);
					c_util.RemoveSprite(SoldierAniPrefab);
				}

				if( SoldierAniPrefab1 != null){
					//삭제  후  null 처리
					UnityEngine.Object.DestroyObject(_SoldierAni1);
					c_util.RemoveSprite(SoldierAniPrefab1);
				}
			}
		}

		switch ( m_type )
		{


			case CardCommon.OBSTACLE_SUNFLOWER:
				((ChangeCard)this).otherObjectSetting ( );
					break;

			case CardCommon.OBSTACLE_BOMB:
				((BombCard)this).otherObjectSetting ( );
					break;
			
			// Count cards refresh their turn display on every call, whether the card is exposed or
			// hidden.
			case CardCommon.OBSTACLE_COUNT:
				((TurnCard)this).turncountSetting (true);
					break;
			
			
			case CardCommon.OBSTACLE_BRUSH:
				((BrushCard)this).otherObjectSetting ( );
					break;
			
			case CardCommon.OBSTACLE_CHANGEREVERSE:
				((ChangeReverseCard)this).otherObjectSetting ( );
					break;
			
			case  CardCommon.OBSTACLE_CARPET:
				((CarpetCard)this).otherObjectSetting ( );
					break;
			
			
			case CardCommon.OBSTACLE_CHANGE:
				((InvertCard)this).otherObjectSetting ( );
					
					break;
			
			default :
				break;



		}





	}
	
	/// <summary>
	/// Sets the layer of both ribbon objects through c_util.CardLayerSprite, passing false when
	/// blind and true otherwise. A missing ribbon is skipped.
	/// </summary>
	public  void blindSetting (bool _isblind)
	{
		if(_isblind == true)
		{
			
				if(this.m_flcard != null) {
					
					c_util.CardLayerSprite(m_flcard,false);
					
				}
				
				if(this.m_flcard2 != null) {
					c_util.CardLayerSprite(m_flcard2,false);
				}
		}
		else
		{
		
				if(this.m_flcard != null) {
					c_util.CardLayerSprite(m_flcard,true);
				}
				
				if(this.m_flcard2 != null) {
					c_util.CardLayerSprite(m_flcard2,true);
				}

		}
	} 
	
	/// <summary>
	/// Creates the animations for an exposed card, chosen by m_type and color. Red cards use the
	/// red motions, and any other color falls through to the blue branch. Each animation is created
	/// only when its prefab field is null, so repeated calls keep what already exists. All are
	/// parented to Game.spMapCards[Game.m_obstacleIdx], so that index must refer to this card, and
	/// several types register trigger callbacks that later replace the animation with a static
	/// sprite.
	/// </summary>
	protected  GameObject getSoldier ()
	{
		GameObject _target = null;

		if(testbool){
			if(m_cardColor == RED_CARD )
			{

				switch ( this.m_type )
				{
					
					
					case CardCommon.OBSTACLE_LOCK :
						// isEffect makes the lock effect run once. A still-locked card loads the
						// keyed lock animation, whose trigger tags go to LiveUserTrigger1, while
						// an unlocked card plays unLockEffect instead; both paths mark the effect
						// as done.
						if (((LockCard)this).isEffect == false) {
							if (((LockCard)this).isUnlock == false) {
								if (SoldierAniPrefab == null) {
									string motion = null;
									if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY1) {
										motion = "knight_lock_bagic_in";
									} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY2) {
										motion = "knight_lock_pink_in";
									} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY3) {
										motion = "knight_lock_green_in";
									} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY4) {
										motion = "knight_lock_sky_in";
									} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY5) {
										motion = "knight_lock_orange_in";
									} 

									SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_knight_lock" ) ;
									_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
									_SoldierAni.CrossFade( (motion) ) ;
									_SoldierAni.name = "lock";
									_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
									_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
									_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
									
									_SoldierAni.RegisterUserTriggerDelegate (LiveUserTrigger1);
									_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
									((LockCard)this).isEffect = true;
									
								}
							}else{
								((LockCard)this).unLockEffect();
								((LockCard)this).isEffect = true;
							}
						}



						
						// The slot-one knight is created independently of the lock effect, so it
						// appears even after isEffect is set.
						if(SoldierAniPrefab1 == null){
							SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
							_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
							_SoldierAni1.CrossFade( ("obstacle1_redknight") ) ;
							_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
							_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3f/10 );
							_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
						}
					break;
					
					case CardCommon.OBSTACLE_KEY :
					if(SoldierAniPrefab == null){
						
						string motion = null;

						if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY1) {
							motion = "obstacle2_redknight";
						} else if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY2) {
							motion = "obstacle2_pink_redknight";
						} else if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY3) {
							motion = "obstacle2_green_redknight";
						} else if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY4) {
							motion = "obstacle2_sky_redknight";
						} else if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY5) {
							motion = "obstacle2_orange_redknight";
						} 


						SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( (motion) ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
					case CardCommon.OBSTACLE_ROCK :
						if(SoldierAniPrefab1 == null){
							SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle2_backcard_combo_knight" ) ;
							_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
							_SoldierAni1.CrossFade( ("obstacle2_backcard_combo_red") ) ;
							_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
							_SoldierAni1.transform.localPosition = new Vector3(0, 3.0f, -0.3f );
							_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
						}
					break;
					
					
					
					// Starting the two-twin animation also raises the twin undo flags through
					// twin_two.
					case CardCommon.OBSTACLE_TWIN :
					if(SoldierAniPrefab == null){
						SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_twinknight" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( ("obstacle_twin_two_redknight") ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);

						twin_two();
					}
					break;
				   case CardCommon.OBSTACLE_SUNFLOWER:
					   if(SoldierAniPrefab == null){
						   SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle1_sunflower" ) ;
						   _SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						   _SoldierAni.CrossFade( ("obstacle1_sunflower_red") ) ;
						   _SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						   _SoldierAni.transform.localPosition = new Vector3(0, 30.0f/10, -3f/10 );
						   _SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
					   }
					   break;

					case CardCommon.OBSTACLE_SHIELD:
			 		// playShield blocks the shield animation. Without it, the null check alone
			 		// would recreate the shield once RemoveAni had cleared the slot.
			 		if(playShield == false){
			 		if(SoldierAniPrefab == null){
						SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle1_shield" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( ("obstacle1_red_shield_in") ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
				    }
					break;

					
					case CardCommon.OBSTACLE_JOKER :
					if(SoldierAniPrefab == null){
						SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( ("obstacle13_redknight") ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
					case CardCommon.OBSTACLE_BOMB :

					if(SoldierAniPrefab1 == null){

						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle15_bomm_redknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
					case CardCommon.OBSTACLE_GOLD_CARD :
						if(SoldierAniPrefab == null){
							//룰 렛에서 뒤집기 옵션 걸렸을 때에는 목표가 kning  구분되서 포텐시티 발생
							//팝업이 끝난 후에 카드 설정 조정 
							SoldierAniPrefab = c_util.LoadSmoothMoves( "e_card_gold" ) ;
							_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
							_SoldierAni.CrossFade( ("e_card_gold") ) ;
							_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
							_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
							_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
						}else{
							_SoldierAni.mMeshColor = new Color(1f,1f,1f, 1f);
						}
						break;

					case CardCommon.OBSTACLE_COUNT :

					// _isEffect makes the animations and the trigger registration happen once.
					// After it is set, later calls create nothing for this card even if the slots
					// have been cleared.
					if (((TurnCard)this)._isEffect == false) {



						if(SoldierAniPrefab == null){
							SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_count_knight" ) ;




							_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
							_SoldierAni.CrossFade( ("obstacle_count_in") ) ;
							_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
							_SoldierAni.transform.localPosition = new Vector3(0f, 30.0f/10, -5f/10 );
							_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
							_SoldierAni.transform.localScale = new Vector3(1, 1, 1);
							
							_SoldierAni.RegisterUserTriggerDelegate (LiveUserTrigger1);
							_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
						}


						if(SoldierAniPrefab1 == null){
							SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
							_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
							_SoldierAni1.CrossFade( ("obstacle1_redknight") ) ;
							_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
							_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3f/10 );
							_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
						}

						((TurnCard)this)._isEffect = true;
					}

					break;
					
					// Random cards have no once-only flag. Their effect and the slot-one knight
					// come back whenever their slots are empty.
					case CardCommon.OBSTACLE_RANDOM :
					if(SoldierAniPrefab == null){
						SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_random" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( ("obstacle_random_in") ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						// Unlike the other effects, the random animation sits near the ribbon
						// position at (13, 29) and is scaled by 1.5.
						_SoldierAni.transform.localPosition = new Vector3(13f, 29f, -5/10f );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
						_SoldierAni.transform.localScale = new Vector3(15f/10, 15f/10, 15f/10);
						
						_SoldierAni.RegisterUserTriggerDelegate (LiveUserTrigger1);
						_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
					}


					if(SoldierAniPrefab1 == null){
						
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle1_redknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;




					case CardCommon.OBSTACLE_BRUSH :
					if (((BrushCard)this)._isEffect == false) {

						// The brush animation registers LiveUserTriggerbrush, which freezes it at
						// the step matching the current change count.
						if(SoldierAniPrefab == null){
							SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_brush" ) ;
							_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
							_SoldierAni.CrossFade( ("obstacle_brush_all") ) ;
							_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
							_SoldierAni.transform.localPosition = new Vector3(0f, 30.0f/10, -5f/10 );
							_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
							_SoldierAni.transform.localScale = new Vector3(1, 1, 1);
							
							_SoldierAni.RegisterUserTriggerDelegate (LiveUserTriggerbrush);
							_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
						}
					}


					if(SoldierAniPrefab1 == null){
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle1_redknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
					
					
					
					case CardCommon.OBSTACLE_CHANGEREVERSE:
					if(SoldierAniPrefab == null){
						SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle1_sunflower" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( ("obstacle2_moonflower_red") ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni.transform.localPosition = new Vector3(0, 30.0f/10, -3f/10 );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);

					}
					break;
					
					case CardCommon.OBSTACLE_PLUSMOVE:

					// Once the knight exists, RemoveAniPlusMove swaps the plus-move ribbon for an
					// icon and number overlay placed relative to that knight, so it must run after
					// slot one is filled.
					if (((PlusCard)this)._isEffect == false) {

						if(SoldierAniPrefab1 == null){
							SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
							_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
							_SoldierAni1.CrossFade( ("obstacle1_redknight") ) ;
							_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
							_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
							_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
						}
	
	
						((PlusCard)this)._isEffect = true;
						RemoveAniPlusMove();
					}
					break;
					
					case CardCommon.OBSTACLE_LOCK_2:
					// Logs the unlock and effect state, then follows the same once-only logic as
					// the single lock, using the double-lock animation whose end tag leads to
					// RemoveAniDoubleLock.
					c_util.G_LOG(" Game.playKey  " + ((LockCard)this).isUnlock + " (this as LockCard).isEffect " + ((LockCard)this).isEffect + "  m_value " + this.m_value);
					if (((LockCard)this).isEffect == false) {



						if (((LockCard)this).isUnlock == false) {
							if (SoldierAniPrefab == null) {
								string motion = null;
								if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY1) {
									motion = "obstacle_lock2_in";
								} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY2) {
									motion = "obstacle_lock2_pink_in";
								} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY3) {
									motion = "obstacle_lock2_green_in";
								} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY4) {
									motion = "obstacle_lock2_blue_in";
								} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY5) {
									motion = "obstacle_lock2_orange_in";
								}

								SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_knight_lock_2" ) ;
								_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
								_SoldierAni.CrossFade( (motion) ) ;
								_SoldierAni.name = "doublelock";
								_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
								_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
								_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
								
								_SoldierAni.RegisterUserTriggerDelegate (LiveUserTrigger1);
								_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
								
								((LockCard)this).isEffect = true;
							}
						}else{
							((LockCard)this).unLockEffect();
							((LockCard)this).isEffect = true;
						}
					}



					
					if(SoldierAniPrefab1 == null){
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle1_redknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
					
					case CardCommon.OBSTACLE_CARPET:
					if(SoldierAniPrefab1 == null){
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle1_redknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					
					// When a GoSoldierAfter object exists, its layer is set by whether the card at
					// this position is active, and the returned object replaces the field.
					if(GoSoldierAfter != null) {
						
						GoSoldierAfter = c_util.CardLayerSprite(GoSoldierAfter,SolitaireUtil.CheckCardActivation(this.m_posX,this.m_posY,this.m_posZ));
					}
					
					break;
					
					case CardCommon.OBSTACLE_CHANGE:
					// The invert knight registers LiveUserTriggerInvert, which on knight_end swaps
					// the knight for the card mask and the flip icon.
					if (((InvertCard)this).isEffect == false) {
						if(SoldierAniPrefab1 == null){
							SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
							_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
							_SoldierAni1.CrossFade( ("obstacle1_redknight") ) ;
							_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
							_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
							_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
							
							
							
							_SoldierAni1.RegisterUserTriggerDelegate (LiveUserTriggerInvert);
							_SoldierAni1.RegisterColliderTriggerDelegate(LiveColliderTrigger);
							
						}
						((InvertCard)this).isEffect = true;
					}
					break;
					
					case CardCommon.OBSTACLE_KNIFE:
					if(SoldierAniPrefab1 == null){
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle16_knife_redknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
					case CardCommon.OBSTACLE_HAT:
					if(SoldierAniPrefab1 == null){
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle1_redknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
					
					default :
					break;
				}
				
							
				// Mission knights go into slot zero, and only while it is still empty, so an
				// obstacle type that already filled it keeps its own animation.
				if(this.m_isMissionCard == true){
					if( Game.spMapCards[Game.m_obstacleIdx] != null ){
						if(SoldierAniPrefab == null){
							SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
							_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
							_SoldierAni.CrossFade( ("obstacle2_mission_redknight") ) ;
							_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
							_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
							_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
						}

					}

				}
			}
			else
			{
				switch ( this.m_type )
				{
					case CardCommon.OBSTACLE_LOCK:
					if (((LockCard)this).isEffect == false) {
						if (((LockCard)this).isUnlock == false) {

							if(SoldierAniPrefab == null){
								string motion = null;
								if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY1) {
									motion = "knight_lock_bagic_in";
								} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY2) {
									motion = "knight_lock_pink_in";
								} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY3) {
									motion = "knight_lock_green_in";
								} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY4) {
									motion = "knight_lock_sky_in";
								} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY5) {
									motion = "knight_lock_orange_in";
								} 

								SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_knight_lock" ) ;
								_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
								_SoldierAni.CrossFade( (motion) ) ;
								_SoldierAni.name = "lock";
								_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
								_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
								_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
								
								_SoldierAni.RegisterUserTriggerDelegate (LiveUserTrigger1);
								_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
								
								((LockCard)this).isEffect = true;
								
							}
						}else{
							((LockCard)this).unLockEffect();
							((LockCard)this).isEffect = true;
						}
					}




					
					if(SoldierAniPrefab1 == null){
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle1_blueknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
	
				case CardCommon.OBSTACLE_KEY:
					if(SoldierAniPrefab == null){
						string motion = null;

						if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY1) {
							motion = "obstacle2_blueknight";
						} else if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY2) {
							motion = "obstacle2_pinkblueknight";
						} else if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY3) {
							motion = "obstacle2_green_blueknight";
						} else if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY4) {
							motion = "obstacle2_sky_blueknight";
						} else if (int.Parse(((KeyCard)this).geteffectKey()) == CardCommon.KEY5) {
							motion = "obstacle2_orange_blueknight";
						} 


						SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( (motion) ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
				case CardCommon.OBSTACLE_ROCK:
					if(SoldierAniPrefab1 == null){
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle2_backcard_combo_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle2_backcard_combo_blue") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 3.0f, -0.3f );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
					
						
					case CardCommon.OBSTACLE_TWIN:
					if(SoldierAniPrefab == null){
						SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_twinknight" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( ("obstacle_twin_two_blueknight") ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);

						twin_two();
					}
					break;
				case CardCommon.OBSTACLE_SUNFLOWER:
					if(SoldierAniPrefab == null){
						SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle1_sunflower" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( ("obstacle1_sunflower_blue") ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni.transform.localPosition = new Vector3(0, 30.0f/10, -3f/10 );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;

				case CardCommon.OBSTACLE_SHIELD:
					if(playShield == false){
					if(SoldierAniPrefab == null){
						SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle1_shield" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( ("obstacle1_blue_shield_in") ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
				}
					break;

				case CardCommon.OBSTACLE_JOKER:
					if(SoldierAniPrefab == null){
						SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( ("obstacle13_blueknight") ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
				case CardCommon.OBSTACLE_BOMB:
					if(SoldierAniPrefab1 == null){
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle15_bomm_blueknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
				case CardCommon.OBSTACLE_GOLD_CARD:
					if(SoldierAniPrefab == null){
						SoldierAniPrefab = c_util.LoadSmoothMoves( "e_card_gold" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( ("e_card_gold") ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
					}else{
						_SoldierAni.mMeshColor = new Color(1f,1f,1f, 1f);
					}
					break;
				case CardCommon.OBSTACLE_COUNT	:

					if (((TurnCard)this)._isEffect == false) {
						if(SoldierAniPrefab == null){
							SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_count_knight" ) ;



							_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
							_SoldierAni.CrossFade( ("obstacle_count_in") ) ;
							_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
							_SoldierAni.transform.localPosition = new Vector3(0f, 30.0f/10, -5f/10 );
							_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
							_SoldierAni.transform.localScale = new Vector3(1, 1, 1);
							
							_SoldierAni.RegisterUserTriggerDelegate (LiveUserTrigger1);
							_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
						}


						if(SoldierAniPrefab1 == null){
							SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
							_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
							_SoldierAni1.CrossFade( ("obstacle1_blueknight") ) ;
							_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
							_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3f/10 );
							_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
						}

						((TurnCard)this)._isEffect = true;
					}
					break;
					
				case CardCommon.OBSTACLE_RANDOM:
					if(SoldierAniPrefab == null){
						SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_random" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( ("obstacle_random_in") ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni.transform.localPosition = new Vector3(13f, 29f, -5/10f );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
						_SoldierAni.transform.localScale = new Vector3(15f/10, 15f/10, 15f/10);
						
						_SoldierAni.RegisterUserTriggerDelegate (LiveUserTrigger1);
						_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
					}


					if(SoldierAniPrefab1 == null){
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle1_blueknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
				case CardCommon.OBSTACLE_BRUSH:
					if (((BrushCard)this)._isEffect == false) {

						if(SoldierAniPrefab == null){
							SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_brush" ) ;
							_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
							_SoldierAni.CrossFade( ("obstacle_brush_all") ) ;
							_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
							_SoldierAni.transform.localPosition = new Vector3(0f, 30.0f/10, -3f/10 );
							_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
							_SoldierAni.transform.localScale = new Vector3(1, 1, 1);
							
							_SoldierAni.RegisterUserTriggerDelegate (LiveUserTriggerbrush);
							_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
						}
					}


					if(SoldierAniPrefab1 == null){
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle1_blueknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
				case CardCommon.OBSTACLE_CHANGEREVERSE:
					if(SoldierAniPrefab == null){
						SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle1_sunflower" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( ("obstacle2_moonflower_blue") ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni.transform.localPosition = new Vector3(0, 30.0f/10, -3f/10 );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
				case CardCommon.OBSTACLE_PLUSMOVE:
					if (((PlusCard)this)._isEffect == false) {
						if(SoldierAniPrefab1 == null){
							SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
							_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
							_SoldierAni1.CrossFade( ("obstacle1_blueknight") ) ;
							_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
							_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
							_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
						}
						((PlusCard)this)._isEffect = true;
						RemoveAniPlusMove();
					}
					break;
					
					case CardCommon.OBSTACLE_LOCK_2:
					c_util.G_LOG(" Game.playKey  " + ((LockCard)this).isUnlock + " (this as LockCard).isEffect " + ((LockCard)this).isEffect + "  m_value " + this.m_value);
						if (((LockCard)this).isEffect == false)
						{

						
							if (((LockCard)this).isUnlock == false) {

								if(SoldierAniPrefab == null){
									string motion = null;
									if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY1) {
										motion = "obstacle_lock2_in";
									} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY2) {
										motion = "obstacle_lock2_pink_in";
									} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY3) {
										motion = "obstacle_lock2_green_in";
									} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY4) {
										motion = "obstacle_lock2_blue_in";
									} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY5) {
										motion = "obstacle_lock2_orange_in";
									}

									SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_knight_lock_2" ) ;
									_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
									_SoldierAni.CrossFade( (motion) ) ;
									_SoldierAni.name = "doublelock";
									_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
									_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
									_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
									
									_SoldierAni.RegisterUserTriggerDelegate (LiveUserTrigger1);
									_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
									
									((LockCard)this).isEffect = true;
								}
							}else{
								((LockCard)this).unLockEffect();
								((LockCard)this).isEffect = true;
							}
						}




					
					if(SoldierAniPrefab1 == null){
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle1_blueknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
				case CardCommon.OBSTACLE_CARPET:
					if(SoldierAniPrefab1 == null){
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle1_blueknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					
					if(GoSoldierAfter != null) {
						
						GoSoldierAfter = c_util.CardLayerSprite(GoSoldierAfter,SolitaireUtil.CheckCardActivation(this.m_posX,this.m_posY,this.m_posZ));
					}
					
					break;
					
				case CardCommon.OBSTACLE_CHANGE:
					if (((InvertCard)this).isEffect == false) {
						if(SoldierAniPrefab1 == null){
							SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
							_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
							_SoldierAni1.CrossFade( ("obstacle1_blueknight") ) ;
							_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
							_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
							_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
							
							
							
							_SoldierAni1.RegisterUserTriggerDelegate (LiveUserTriggerInvert);
							_SoldierAni1.RegisterColliderTriggerDelegate(LiveColliderTrigger);
							
						}
						((InvertCard)this).isEffect = true;
					}
					break;
					
				case CardCommon.OBSTACLE_KNIFE:
					if(SoldierAniPrefab1 == null){
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle16_knife_blueknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
				case CardCommon.OBSTACLE_HAT:
					if(SoldierAniPrefab1 == null){
						SoldierAniPrefab1 = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni1 = SoldierAniPrefab1.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni1.CrossFade( ("obstacle1_blueknight") ) ;
						_SoldierAni1.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni1.transform.localPosition = new Vector3(0, 30.0f/10, -3.0f/10 );
						_SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
					}
					break;
					
					default :
					break;
				}
			}
				
			// This sits outside the color test, so it also runs for red cards. A red mission card
			// has already filled slot zero above, so the blue mission knight is created only when
			// the slot is still empty.
			if(this.m_isMissionCard == true){
				if( Game.spMapCards[Game.m_obstacleIdx] != null ){
					if(SoldierAniPrefab == null){
						SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_knight" ) ;
						_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
						_SoldierAni.CrossFade( ("obstacle2_mission_blueknight") ) ;
						_SoldierAni.transform.parent = Game.spMapCards[Game.m_obstacleIdx].transform;
						_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
						_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
					}

				}

			}

		}
		return _target;
	}
	
	
	/// <summary>
	/// Only logs the collider tag; no game state changes here.
	/// </summary>
	public void LiveColliderTrigger( SmoothMoves.ColliderTriggerEvent ctEvent )
	{
		c_util.G_LOG("  ctEvent.tag  " + ctEvent.tag);
		//애니메이션에서 설정한 trigger 종료 신호 
		if( ctEvent.tag == "Attack" ) {		
			c_util.G_LOG(" Attack ");
		}
	}
	
	public void LiveUserTrigger( SmoothMoves.UserTriggerEvent utEvent )
	{
		// On the twin_two tag, stops the single-twin motion for this card's color by setting its
		// speed to 0, and raises both twin undo flags.
		if( utEvent.tag == "twin_two" ) {
			string motion = "obstacle_twin_blueknight";
			if(m_cardColor == RED_CARD){
				motion = "obstacle_twin_redknight";
			}
			_SoldierAni[motion]. speed = 0;
			Game.b_twinundo = true ;
			b_TwinCardUndo = true;
		}
		
	}	
	
	
	/// <summary>
	/// Raises the game-wide and per-card twin undo flags. refreshCardState clears both after an
	/// undo.
	/// </summary>
	public void twin_two()
	{

			Game.b_twinundo = true;
			b_TwinCardUndo = true;
	}
	
	
	//공용 사용 
	public void LiveUserTrigger1( SmoothMoves.UserTriggerEvent utEvent )
	{
		// Shared trigger handler. Each end tag maps to the method that swaps the finished
		// animation for its static sprite, and because the tags are distinct, at most one branch
		// runs per event.
		c_util.G_LOG(" utEvent.tag  LiveUserTrigger3  " + utEvent.tag );
		//자물쇠 
		if( utEvent.tag == "lock_end" ) {
			RemoveAni2();
		}
		
		if( utEvent.tag == "key_end" ) {
			RemoveAni();
		}
		
		if( utEvent.tag == "open_end" ) {
			RemoveAni();
		}
		
		
		if( utEvent.tag == "turn_in_end" ) {
			RemoveAniTurn();
		}
		
		
		if( utEvent.tag == "turn_out_end" ) {
			RemoveAni();
		}
		
		
		if( utEvent.tag == "plusmove_end" ) {
			RemoveAni();
		}
		if( utEvent.tag == "double_lock_end" ) {
			RemoveAniDoubleLock();
		}
		if( utEvent.tag == "double_open_end" ) {
			RemoveAni2();
		}

	}
	
	public void LiveUserTrigger2( SmoothMoves.UserTriggerEvent utEvent )
	{
		// Waits for the tag matching the remaining combo count and stops the combo animation
		// there. For example, remainCombo 2 waits for combo_2.
		if( utEvent.tag == "combo_" + MultiComboCard.remainCombo) {
			_SoldierAni["obstacle2_backcard_combo"]. speed = 0;
		}
		
	}
	
	public void LiveUserTrigger3( SmoothMoves.UserTriggerEvent utEvent )
	{
		//breakShieldMotion 사용 유무 와 상관없이 
		if( utEvent.tag == "shield_miss") {
			
			// On shield_miss, the shield animation for this color is frozen in place rather than
			// removed.
			string motion = "obstacle1_blue_shield"; 
			if (m_cardColor == RED_CARD) {

				motion = "obstacle1_red_shield";

			} 
			_SoldierAni[(motion)]. speed = 0;
		}
		
		//breakShieldMotion 사용 유무 와 상관없이 
		if( utEvent.tag == "shield_end") {
			
			// shield_end replaces any overlay with the plain card mask for this color at the
			// card's own getcard index, resets that card's rotation, and only then removes the
			// shield animation.
			if (flcard != null) {
				c_util.RemoveSprite(flcard);
			}
			
			string flmask = "img_card_b"; 
			if (m_cardColor == RED_CARD) {
				flmask = "img_card_r";
			} 
			

			int index = Game.getcard(this.m_posX, this.m_posY,this.m_posZ);
					
			Game.spMapCards[index].transform.localRotation =  Quaternion.Euler(0, 0, 0);
			
			this.flcard = c_util.LoadSprite(0,flmask);
			this.flcard.transform.parent = Game.spMapCards[index].transform;
			
			this.flcard.transform.localPosition = new Vector3(4f, 3.0f, -3f/10 );
			this.flcard.transform.rotation = Quaternion.Euler(0, 0, 0);
			
			RemoveAni();
		}
	}
	
	public void LiveUserTriggerAdd( SmoothMoves.UserTriggerEvent utEvent )
	{
		// Example: with m_bombCount 2, count is 3, so the bomb line animation stops on the bomb_3
		// tag.
		int count = 5 - ((BombCard)this).m_bombCount;
		if( utEvent.tag == "bomb_" + count) {
			
			_SoldierAni["e_bomm_line"]. speed = 0;
		}
	}
	
	public void LiveUserTriggerbrush( SmoothMoves.UserTriggerEvent utEvent )
	{
		// Example: _currChangeCount 0 waits for brush_1, so each higher change count stops the
		// brush animation one step further.
		int index = ((BrushCard)this)._currChangeCount;
		if( utEvent.tag == "brush_" + (index + 1)) {
			_SoldierAni["obstacle_brush_all"]. speed = 0;
		}
	}
	
	public void LiveUserTriggerInvert( SmoothMoves.UserTriggerEvent utEvent )
	{
		// On knight_end, the mask and flip icon take their parent and z from _SoldierAni1 before
		// it is destroyed, so this order must stay.
		if( utEvent.tag == "knight_end") {
			
			if (flcard != null) {
				c_util.RemoveSprite(flcard);
			}
			if (flcard2 != null) {
				c_util.RemoveSprite(flcard2);
			}
			
			
			string flmask = "img_card_b"; 
			if (m_cardColor == RED_CARD) {
				flmask = "img_card_r";
			} 
			
			this.flcard = c_util.LoadSprite(0,flmask);
			this.flcard.transform.parent = this._SoldierAni1.transform.parent;
			this.flcard.transform.localPosition = new Vector3(3.0f, 1.0f, _SoldierAni1.transform.localPosition.z );
			this.flcard.transform.rotation = Quaternion.Euler(0, 0, 0);
			
			this.flcard2 = c_util.LoadSprite(0,  "obstacle_flip");
			this.flcard2.transform.parent = flcard.transform.parent;
			this.flcard2.transform.localPosition = new Vector3(15f, 31.0f, -0.55f );
			this.flcard2.transform.rotation = Quaternion.Euler(0, 0, 0);
			if(SoldierAniPrefab1 != null){
				//삭제  후  null 처리
				UnityEngine.Object.DestroyObject(_SoldierAni1);
				c_util.RemoveSprite(SoldierAniPrefab1);
			}
		}
	}
	
	
	/// <summary>
	/// Clears slot zero first so the null check passes, then plays the single-twin motion under the
	/// card at _idx rather than at m_obstacleIdx.
	/// </summary>
	public void twin_one_Play(int _idx)
	{
		c_util.G_LOG ( " twin_onetwin_onetwin_onetwin_one  " ); 
		string motion  = "obstacle_twin_one_blueknight";
		if(m_cardColor == RED_CARD){
			motion = "obstacle_twin_one_redknight";
		}
		RemoveAni();

		if(SoldierAniPrefab == null){
			SoldierAniPrefab = c_util.LoadSmoothMoves( "obstacle_twinknight" ) ;
			_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() ;
			_SoldierAni.CrossFade( (motion) ) ;
			_SoldierAni.transform.parent = Game.spMapCards[_idx].transform;
			_SoldierAni.transform.localPosition = new Vector3(-5.0f/10, 30.0f/10, -3.5f/10 );
			_SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
		}
	}
	
	/// <summary>
	/// Destroys the slot-zero animation and nulls both fields so getSoldier or twin_one_Play can
	/// create a new one. If flcard exists, its rotation is reset either way.
	/// </summary>
	public void RemoveAni()
	{
		if(SoldierAniPrefab != null){
			//삭제  후  null 처리
			UnityEngine.Object.DestroyObject(_SoldierAni);
			_SoldierAni = null;
			c_util.RemoveSprite(SoldierAniPrefab);
			SoldierAniPrefab = null;
		}
		//모든 currentcard에서  빈카드 보이는 현상 제거 
		if (flcard != null) {
			flcard.transform.rotation = Quaternion.Euler(0, 0, 0);	
		}
	}
	
	/// <summary>
	/// Loads the keyed closed-lock sprite at the slot-zero animation's parent and position, scaled
	/// to 0.9. Only after that does it call RemoveAni, because RemoveAni nulls _SoldierAni; it ends
	/// by setting Game.playKey.
	/// </summary>
	public void RemoveAni2()
	{
		
		if (flcard != null) {
			c_util.RemoveSprite(flcard);
		}
		
		
		
		string fl = null; 
		if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY1) {
			fl = "obstacle2_blueknight_lock_01";
		} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY2) {
			fl = "pink_lock_01";
		} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY3) {
			fl = "green_lock_01";
		} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY4) {
			fl = "blue_lock_01";
		} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY5) {
			fl = "orange_lock_01";
		}

		flcard = c_util.LoadSprite( 0, fl);
		
		
		
		
		
		this.flcard.transform.parent = this._SoldierAni.transform.parent;
		this.flcard.transform.localPosition = _SoldierAni.transform.localPosition;

		this.flcard.transform.localScale = new Vector3(9f/10, 9f/10, 1);

		this.flcard.transform.rotation = Quaternion.Euler(0, 0, 0);
		RemoveAni();
		Game.playKey = true;
	}
	
	/// <summary>
	/// Works like RemoveAni2 for the double lock, but loads with first argument 1, names the sprite
	/// double_lock and leaves Game.playKey alone.
	/// </summary>
	public void RemoveAniDoubleLock()
	{
		
		if (flcard != null) {
			c_util.RemoveSprite(flcard);
		}
		
		
		string fl = null; 
		if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY1) {
			fl = "obstacle_lock2";
		} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY2) {
			fl = "obstacle_lock2_pink";
		} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY3) {
			fl = "obstacle_lock2_green";
		} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY4) {
			fl = "obstacle_lock2_blue";
		} else if (int.Parse(((LockCard)this).geteffectKey()) == CardCommon.KEY5) {
			fl = "obstacle_lock2_orange";
		}

		flcard = c_util.LoadSprite( 1, fl);
		
		
		
		
		
		this.flcard.transform.parent = this._SoldierAni.transform.parent;
		this.flcard.transform.localPosition = _SoldierAni.transform.localPosition;

		this.flcard.transform.localScale = new Vector3(9f / 10, 9f / 10, 1);

		this.flcard.transform.rotation = Quaternion.Euler(0, 0, 0);
		flcard.name="double_lock";
		RemoveAni();
	}
	/// <summary>
	/// Replaces the count animation with the static count sprite at its position, plus a number
	/// sprite. For _turnCount 4 the number sprite is obstacle_count4, placed at (11, 18, -0.55) and
	/// scaled by 1.2.
	/// </summary>
	public void RemoveAniTurn()
	{
		if (flcard != null) {
			c_util.RemoveSprite(flcard);
		}
		if (flcard2 != null) {
			c_util.RemoveSprite(flcard2);
		}
		
		
		string fl = "obstacle_count";
		flcard = c_util.LoadSprite( 0, fl);
		
		
		this.flcard.transform.parent = this._SoldierAni.transform.parent;
		this.flcard.transform.localPosition = _SoldierAni.transform.localPosition;
		this.flcard.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		
		this.flcard2 = c_util.LoadSprite( 0, fl + ((TurnCard)this)._turnCount);
		this.flcard2.transform.parent = flcard.transform.parent;
		this.flcard2.transform.localPosition = new Vector3(11f, 18.0f, -0.55f );
		
		this.flcard2.transform.localScale = new Vector3(12f / 10, 12f / 10, 1);
		
		this.flcard2.transform.rotation = Quaternion.Euler(0, 0, 0);
		
		RemoveAni();
	}
	
	/// <summary>
	/// Removes both ribbons and both overlays, then builds the plus-move icon at (16, 31) using the
	/// slot-one knight's parent and z, so _SoldierAni1 must exist. The number sprite is parented to
	/// the icon itself, so it follows the icon.
	/// </summary>
	public void RemoveAniPlusMove()
	{
		if(m_flcard != null)
		{
			c_util.RemoveSprite(m_flcard);
		}
		
		if(m_flcard2 != null)
		{
			c_util.RemoveSprite(m_flcard2);
		}

		if (flcard != null) {
			c_util.RemoveSprite(flcard);
		}
		if (flcard2 != null) {
			c_util.RemoveSprite(flcard2);
		}


		string fl = "obstacle_plusmove_01";
		flcard = c_util.LoadSprite( 0, fl);
		
		
		
		this.flcard.transform.parent = this._SoldierAni1.transform.parent;
		this.flcard.transform.localPosition = new Vector3(16f, 31.0f, _SoldierAni1.transform.localPosition.z );
		flcard.name="plusmove";
		this.flcard.transform.rotation = Quaternion.Euler(0, 0, 0);
		
		this.flcard2 = c_util.LoadSprite( 0, "obstacle_plusmove_num"+((PlusCard)this)._plusCount);
		this.flcard2.transform.parent = flcard.transform;
		this.flcard2.transform.localPosition = new Vector3(0f, 0f, -0.55f );
		flcard2.name="plusmove_num";
		
		this.flcard2.transform.rotation = Quaternion.Euler(0, 0, 0);
	}
	
	/// <summary>
	/// Swaps the random effect for the random icon prefab at the slot-zero animation's place, then
	/// removes the animation.
	/// </summary>
	public void RemoveAniRandom()
	{
		
		if (flcard != null) {
			c_util.RemoveSprite(flcard);
		}
		
		flcard = c_util.LoadCardPrefab(Game.spMapCards[Game.m_obstacleIdx].name,
				                                                                                "InGame/tk2d/icon_random", 
				                                                                                Game.spMapCards[Game.m_obstacleIdx].name);
		flcard.SetActive(true);
		this.flcard.transform.parent = this._SoldierAni.transform.parent;
		this.flcard.transform.localPosition = _SoldierAni.transform.localPosition;
		this.flcard.transform.rotation = Quaternion.Euler(0, 0, 0);

		RemoveAni();
	}
	
	/// <summary>
	/// Removes every object this card owns: both animation slots, the overlays, the GoSoldier
	/// objects, the ribbons and the timer bar, and it clears both timer flags. It is virtual so
	/// subclasses can remove their own extras, and remainCardEffect calls it before fading a card
	/// out.
	/// </summary>
	public virtual void RemoveAniAll ()
	{

		if(SoldierAniPrefab != null){
			//삭제  후  null 처리
			UnityEngine.Object.DestroyObject(_SoldierAni);
			
			c_util.RemoveSprite(SoldierAniPrefab);

		}
		if(SoldierAniPrefab1 != null){
			//삭제  후  null 처리
			UnityEngine.Object.DestroyObject(_SoldierAni1);
			c_util.RemoveSprite(SoldierAniPrefab1);

		}

		if(flcard!=null)
		{
			c_util.RemoveSprite(flcard);
		}
		if(flcard2 != null)
		{
			c_util.RemoveSprite(flcard2);
		}
		if(GoSoldierBefore != null){
			c_util.RemoveSprite(GoSoldierBefore);
		}
		if(GoSoldierAfter != null){
			c_util.RemoveSprite(GoSoldierAfter);
		}
		if(GoSoldierMask != null){
			c_util.RemoveSprite(GoSoldierMask);
		}

		if(m_flcard!=null)
		{
			c_util.RemoveSprite(m_flcard);
		}
		if(m_flcard2 != null)
		{
			c_util.RemoveSprite(m_flcard2);
		}

		if(GoSoldierCenter != null){
			c_util.RemoveSprite(GoSoldierCenter);
		}
		//remaincard도 복사하고 삭제하는 경우가 있기 때문에 timercard이다
		m_isTimerCard = false;
		m_isTimerCardData = false;
		if(m_fltimer != null)
		{
			c_util.RemoveSprite(m_fltimer);
		}
	}
	/// <summary>
	/// Sets removability from m_value and, while a click-move is in progress, mirrors it to the
	/// clicked card. It then always clears Game.isCardMove. A pending undo takes priority: even an
	/// EMPTY card becomes removable, and the undo and twin-undo flags are reset.
	/// </summary>
	public void refreshCardState(int _value = -1)
	{
		if(m_value == CardCommon.EMPTY){
			c_util.G_LOG("   refreshCardState   false ");
			m_isremoveable = false;
			if( Game.m_card != null){
				if(Game.isClick && Game.clickindex >= 0 && Game.isCardMove){
					Game.m_card[Game.clickindex].m_isremoveable =  false;
				}
			}
		}else{
			m_isremoveable = true;
			if(Game.m_card != null){
				if(Game.isClick && Game.clickindex >= 0 && Game.isCardMove){
					Game.m_card[Game.clickindex].m_isremoveable =  true;
				}
			}
		}
		
		// Cleared on every refresh, so the mirroring above applies to at most one move.
		Game.isCardMove = false;
		if(Game.b_undo == true){
			m_isremoveable = true;
			Game.b_undo = false;
			Game.b_twinundo = false;
			b_TwinCardUndo = false;
		}
		
	}
	
	
	
	/// <summary>
	/// A string equal to red_ or blue_ sets that color, and any other string leaves the color
	/// unchanged. With null, Random.Range(0, 100) returns 0 to 99, so 0 to 49 gives red and 50 to
	/// 99 gives blue, an even split.
	/// </summary>
	public void setCardColor(string _color = null)
	{
		if(_color != null){
				switch(_color)
				{
				case "red_":
					m_cardColor = RED_CARD;
					break;
	
				case "blue_":
					m_cardColor = BLUE_CARD;
					break;
				default:
					break;
				}
		}
		else{
				int randomCard = Random.Range(0,100);

				if( randomCard < 50 ) 
				{
					m_cardColor = RED_CARD;

				} 
				else 
				{
					m_cardColor = BLUE_CARD;
				}
		}
	}
	public void saveremoveable(bool _isremoveable = true)
	{
		m_isremoveable = _isremoveable;
	}
	
	//hint
	public void highLightEffect(bool _ishighlight)
	{
		// true creates the hint effect once under the card at its getcard index; false removes it
		// and nulls the field so the next true recreates it. If the card object is missing,
		// nothing is created and a later call tries again.
		if(_ishighlight){
			if(SoldierHighLightPrefab == null){
				int index = Game.getcard(this.m_posX, this.m_posY,this.m_posZ);
				if( Game.spMapCards[index] != null ){

					SoldierHighLightPrefab = c_util.LoadCardAniPrefab("tk2dCamera","InGame/tk2d/e_card_hint", "tk2dCamera") ;
					SoldierHighLightPrefab.SetActive(true);
					SoldierHighLightPrefab.transform.parent = Game.spMapCards[index].transform;
					SoldierHighLightPrefab.transform.localPosition = new Vector3(0.0f, 0.5f , -1f );
					SoldierHighLightPrefab.transform.localRotation = Quaternion.Euler(0, 0, 0);

				}
			}
		}else{
			if(SoldierHighLightPrefab != null){
				c_util.RemoveSprite(SoldierHighLightPrefab);
				SoldierHighLightPrefab = null;
			}
		}
	}
	
	//배경이 보이지 않도록 처리되는 부분 
	public void removeEffect(float _time){
		// Queues this card for the remain effect by pushing its remaincard index and its x and y
		// onto three parallel lists on Game. It then asks the Game component under tk2dCamera to
		// run the delayed effect.
		int remaincard = Game.getremaincard(this.m_posX, this.m_posY);
		Game._remaincardIdx.Add(remaincard);
		Game._remaincardX.Add(m_posX);
		Game._remaincardY.Add(m_posY);
		GameObject cameraObject = GameObject.Find("tk2dCamera");
		cameraObject.GetComponentInChildren<Game>().WaitRemainShuffleEffect(_time);
	}
	
	/// <summary>
	/// CardData is not a MonoBehaviour, so a component's StartCoroutine must run this. It waits
	/// _sec seconds and then runs remainCardEffect.
	/// </summary>
	public IEnumerator WaitRemainEffect (float _sec )
	{
		yield return new WaitForSeconds(_sec);
		remainCardEffect();
	}
	
	/// <summary>
	/// Pops the most recently queued remain card from the three parallel lists, so entries are
	/// handled last in, first out. If that card object is gone, nothing is popped and the entry
	/// stays queued. The sound plays even when the queue is empty.
	/// </summary>
	public void remainCardEffect(){
		if(Game._remaincardIdx.Count > 0){


			// Any hint highlight is cleared before the card disappears.
			SolitaireUtil.removeHighlight();
			if(Game.spMapCards[Game._remaincardIdx[Game._remaincardIdx.Count-1]]!=null){
					if(Game.spMapCardIcon[Game._remaincardIdx[Game._remaincardIdx.Count-1]] != null)
					{
						c_util.RemoveSprite(Game.spMapCardIcon[Game._remaincardIdx[Game._remaincardIdx.Count-1]]);
					}

					float _time = 0.25f;
					int _remainIdx = Game._remaincardIdx[Game._remaincardIdx.Count-1];
					// Clears the card's animations and sprites before the fade. The card sprite is
					// then made transparent and tweened over 0.25 seconds, and effectEnd2 removes
					// the card when the tween step completes.
					Game.m_card[Game._remaincardIdx[Game._remaincardIdx.Count-1]].RemoveAniAll();

					Color remove_color = new Color(1f,1f,1f,0f);
					Game.spMapCards[Game._remaincardIdx[Game._remaincardIdx.Count-1]].GetComponentInChildren<tk2dSprite>().color = remove_color;
					HOTween.To(Game.spMapCards[Game._remaincardIdx[Game._remaincardIdx.Count-1]].transform, _time,
					           new TweenParms ().Prop ("color", remove_color).Ease (EaseType.Linear)
					                             .OnStepComplete ( () => effectEnd2(_remainIdx))	
					           );

					// A queued coordinate of 0 does not overwrite m_posX or m_posY.
					// scoreTextEffect then falls back to Game._x or Game._y for any coordinate
					// that is zero.
					if(Game._remaincardX[Game._remaincardX.Count-1] != 0){
						m_posX = Game._remaincardX[Game._remaincardX.Count-1];
					}
					
					
					if(Game._remaincardY[Game._remaincardY.Count-1] != 0 ){
						m_posY = Game._remaincardY[Game._remaincardY.Count-1];
					}
					
					Game._remaincardX.RemoveAt(Game._remaincardX.Count-1);
					Game._remaincardY.RemoveAt(Game._remaincardY.Count-1);
					Game._remaincardIdx.RemoveAt(Game._remaincardIdx.Count-1);
					
					// Adds the slot that scoreTextEffect writes at nFlnumberCount, then advances
					// the counter for the next label. Each remain card scores 300.
					spFlnumberEffect.Add(null);
					scoreTextEffect("300",true);
					nFlnumberCount++;

			}
		}
		AudioController.Play("INGAME_EFF27");
	}
	
	/// <summary>
	/// Shows a floating score label and adds the score through Game.C_gameData.addScore, whose
	/// result becomes the label text. The remain path places the label over grid cell x, y and
	/// passes false to addScore. The normal path uses a fixed screen spot, passes true, adds 0 when
	/// _score is null, and takes twice as long to rise.
	/// </summary>
	public void scoreTextEffect(string _score = null ,bool _isremainEffect = false)
	{
		int x = this.m_posX;
		int y = this.m_posY;
		
		// A zero coordinate falls back to the game's current position.
		if(x == 0)
			x = Game._x;
		
		if(y == 0 )
			y =Game._y;
		
		if(_isremainEffect){

			spFlnumberEffect[nFlnumberCount] = c_util.LoadPopupPrefab("card_score", "InGame/ngui/card_label_score", "card_score");
			spFlnumberEffect[nFlnumberCount].SetActive(true);
			// Example: for x 2, the label's x is three half card widths, plus the start offset,
			// plus two card spacings, all scaled by SCALE_X, plus FIX_X. Rows count down from
			// CARD_Y_MAX, so a larger y sits lower on screen.
			spFlnumberEffect[nFlnumberCount].transform.localPosition = 
				new Vector3(((x+1) * (CardCommon.CARD_WIDTH * CONST_VALUE.SCALE_X/2f)) 
			            + (CardCommon.START_POS_X * CONST_VALUE.SCALE_X) + ( CardCommon.CARD_SPACE_WIDTH * CONST_VALUE.SCALE_X * x )   + CONST_VALUE.FIX_X  , 
			              (CardCommon.CARD_Y_MAX - y ) * (CardCommon.CARD_HEIGHT * CONST_VALUE.SCALE_Y/ 2f) + (CardCommon.START_POS_Y * CONST_VALUE.SCALE_Y) + ( CardCommon.CARD_SPACE_HEIGHT * CONST_VALUE.SCALE_Y * (CardCommon.CARD_Y_MAX - y ) ),
				          -550f  * CONST_VALUE.SCALE_X
			            );
			
			spFlnumberEffect[nFlnumberCount].transform.localScale = new Vector3(50f  * CONST_VALUE.SCALE_X, 50f  * CONST_VALUE.SCALE_Y ,1);
			// _score must be a numeric string here, because int.Parse throws on null or on text.
			spFlnumberEffect[nFlnumberCount].GetComponent<UILabel>().text = Game.C_gameData.addScore(int.Parse(_score), false).ToString();
			// The label rises 45 scaled units over Game.moveSpeed, and effectEnd1 removes one
			// label each time a sequence completes.
			Sequence _slideSequen = new Sequence ( new SequenceParms ( ).Loops (1).OnComplete (effectEnd1));
			 _slideSequen.Append(

										HOTween.To ( spFlnumberEffect[nFlnumberCount].transform,
						                    	     Game.moveSpeed,
													 new TweenParms ( ).Prop ( "position",
													                          new Vector3 ( spFlnumberEffect[nFlnumberCount].transform.localPosition.x,
													                                        spFlnumberEffect[nFlnumberCount].transform.localPosition.y + 45f * CONST_VALUE.SCALE_Y,
																						    spFlnumberEffect[nFlnumberCount].transform.localPosition.z
						                                                                  )	
						                                               )
						                                               )
											);
			
			_slideSequen.Play ( );
			
		}else{
			//점수 떠오르는 표기
			
	
			 m_flnumbereffect = c_util.LoadPopupPrefab("card_score", "InGame/ngui/card_label_score", "card_score");
			m_flnumbereffect.SetActive(true);
			 m_flnumbereffect.transform.localPosition = new Vector3(Screen.width/2 + 80f*CONST_VALUE.SCALE_X , 250f  * CONST_VALUE.SCALE_Y  ,-550f   * CONST_VALUE.SCALE_X );
			 m_flnumbereffect.transform.localScale = new Vector3(50f  * CONST_VALUE.SCALE_X, 50f  * CONST_VALUE.SCALE_Y ,1);
		   
		
			if(_score != null){
				m_flnumbereffect.GetComponent<UILabel>().text = Game.C_gameData.addScore(int.Parse(_score),true).ToString();
			}else{
				m_flnumbereffect.GetComponent<UILabel>().text = Game.C_gameData.addScore(0,true).ToString();
			}
		
			Sequence SlideSequen = new Sequence ( new SequenceParms ( ).Loops (1).OnComplete (effectEnd));
			 SlideSequen.Append(HOTween.To ( m_flnumbereffect.transform,
						                    					  Game.moveSpeed*2,
																   new TweenParms ( ).Prop ( "position",
						                                          				    new Vector3 ( m_flnumbereffect.transform.localPosition.x,
						                                                        				  m_flnumbereffect.transform.localPosition.y + 45f * CONST_VALUE.SCALE_Y,
																								  m_flnumbereffect.transform.localPosition.z
						                                                                        )	
						                                                        )
						                                                        )
												);
			
			SlideSequen.Play ();
		}

	}
	
	/// <summary>
	/// Removes the label from the most recent normal score effect.
	/// </summary>
	public void effectEnd()
	{
		
		c_util.RemoveSprite(m_flnumbereffect);
	}
	
	/// <summary>
	/// Counts finished remain labels, so effectEnd1 removes spFlnumberEffect entries in creation
	/// order starting at 0.
	/// </summary>
	int neffectEnd = 0;
	public void effectEnd1()
	{
		
		c_util.RemoveSprite(spFlnumberEffect[neffectEnd]);
		neffectEnd++;
	}
	
	/// <summary>
	/// Runs when the fade tween step completes. It removes the icon, the sprite data and the card
	/// object at _idx, and marks m_isbRemove on this instance, which is the card that ran
	/// remainCardEffect and not necessarily the one at _idx.
	/// </summary>
	public void effectEnd2(int _idx)
	{	
		if(Game.spMapCardIcon[_idx] != null)
		{
			c_util.RemoveSprite(Game.spMapCardIcon[_idx]);
		}
		Game.removespriteData(_idx);
		m_isbRemove = true;
		c_util.RemoveSprite(Game.spMapCards[_idx]);
	}
	
	//시간카드
	
	public void  TimerCardSetting (bool _isTCard = true){
		
		// Turning the flag on creates the timer bar once under the card's object and copies the
		// flag to the Game.m_card entry at this card's index. The 20-second reset below runs on
		// every such call, so calling it again restarts the countdown. Passing false only clears
		// this card's flag.
		m_isTimerCard = _isTCard;	
		if(m_isTimerCard == true){
			//실제 카드 
			int index = Game.getcard(this.m_posX, this.m_posY,this.m_posZ);
			if( Game.spMapCards[index] != null ){
				if(m_fltimer == null){
					//이미지 진행 바 
					m_fltimer = c_util.LoadCardAniPrefab("tk2dCamera","InGame/ngui/e_combo_time", "tk2dCamera") ;
					m_fltimer.SetActive(true);
					
					Game.spMapCards[index].transform.rotation = Quaternion.Euler(0, 0, 0);
									
					m_fltimer.transform.parent = Game.spMapCards[index].transform;
					m_fltimer.transform.localPosition = new Vector3(0.0f, 0.0f , -20f/10 );
					
					// TimerCardvalue finds the bar's children by a path that includes this exact
					// name, spaces included.
					m_fltimer.name = " time ";
					
					m_fltimer.transform.rotation = Quaternion.Euler(0, 0, 0);

					Game.m_card[index].m_isTimerCard = _isTCard;
				}
				Game.m_card[index].m_TimerTime = 20.0f; 
			}
		}
	}
	
	/// <summary>
	/// Reached through removeEventHandlers; it only removes the timer.
	/// </summary>
	private void enterFrameListener( )
	{
		removeTimerObj();
	}
	
	/// <summary>
	/// Hides and drops the timer bar, then clears the timer flags on this card and on the
	/// Game.m_card entry at the game's current position Game._x, _y, _z, not at this card's own
	/// position. When the card was a timer card, Game.addCardEffect also plays at that position's
	/// screen coordinates.
	/// </summary>
	public void removeTimerObj(){
		
		if(m_fltimer != null){
		
			m_fltimer.SetActive(false);
			m_fltimer = null;			 
								 
		}

		int index = Game.getcard(Game._x, Game._y ,Game._z);
		
		if(m_isTimerCard == true)
		{
			// Uses the same grid-to-screen formula as scoreTextEffect, without the z component.
			UnityEngine.Vector2 pos = new UnityEngine.Vector2 ( ((Game._x+1) * (CardCommon.CARD_WIDTH * CONST_VALUE.SCALE_X/2f)) 
			                                           + (CardCommon.START_POS_X * CONST_VALUE.SCALE_X) + ( CardCommon.CARD_SPACE_WIDTH * CONST_VALUE.SCALE_X * Game._x )  + CONST_VALUE.FIX_X  ,
			                                               (CardCommon.CARD_Y_MAX - Game._y) * (CardCommon.CARD_HEIGHT * CONST_VALUE.SCALE_Y/ 2f) + (CardCommon.START_POS_Y * CONST_VALUE.SCALE_Y) + ( CardCommon.CARD_SPACE_HEIGHT * CONST_VALUE.SCALE_Y * (CardCommon.CARD_Y_MAX - Game._y)  )
			                                              );
			
			//파트클
			Game.addCardEffect(2, pos, 1.0f );
		}
		m_isTimerCard = false;
		Game.m_card[index].m_isTimerCard = false;  
		
    	m_isTimerCardData = false;
		Game.m_card[index].m_isTimerCardData = false; 
	}

	/// <summary>
	/// Like removeTimerObj, but it touches only this card: there is no particle effect and no
	/// Game.m_card entry is changed.
	/// </summary>
	public void removeTimerObj2(){
		if(m_fltimer != null){
			
			m_fltimer.SetActive(false);
			m_fltimer = null;			 
			
		}
		
		
		
		m_isTimerCard = false;
		m_isTimerCardData = false; 
	}

	
	//20 => 1 
	public void TimerCardvalue(float _amount){
		// Updates the bar fill to m_TimerTime / 20. Example: 5 seconds left gives 0.25, which
		// enters the warning state; the orange mask is hidden, and the yellow mask's depth steps
		// 1, 3, 4, 5, 6, 1 on successive calls. m_fltimer must exist whenever m_isTimerCard is
		// true.
		if(m_isTimerCard == true){
			
			UnityEngine.GameObject flMaskOrange = UnityEngine.GameObject.Find(m_fltimer.transform.parent.name+ "/" + m_fltimer.name + "/e_combo_time_orange") as UnityEngine.GameObject;
			UnityEngine.GameObject flMaskRed = UnityEngine.GameObject.Find(m_fltimer.transform.parent.name+ "/" + m_fltimer.name + "/e_combo_time_red") as UnityEngine.GameObject;
			UnityEngine.GameObject flMaskYellow = UnityEngine.GameObject.Find(m_fltimer.transform.parent.name+ "/" + m_fltimer.name + "/e_combo_time_yellow") as UnityEngine.GameObject;


			if(m_TimerTime / 20.0f <= 0.25f )
			{
					// GameObject.Find does not return inactive objects, so once the orange mask is
					// hidden, later calls find null, which the checks below allow for.
					if(flMaskOrange != null)
					{
						flMaskOrange.SetActive(false);
						flMaskOrange = null;
					}
				if(flMaskYellow.GetComponentInChildren<UISprite>().depth == 1)
				{
					flMaskYellow.GetComponentInChildren<UISprite>().depth = 3;
				}
				else if(flMaskYellow.GetComponentInChildren<UISprite>().depth == 6 )
				{

					flMaskYellow.GetComponentInChildren<UISprite>().depth = 1;
				}
				else
				{
					flMaskYellow.GetComponentInChildren<UISprite>().depth = flMaskYellow.GetComponentInChildren<UISprite>().depth
																			                                        +1;
				}
				
			}
			
			if(flMaskOrange != null)
			{
				flMaskOrange.GetComponentInChildren<UISprite>().fillAmount = m_TimerTime / 20.0f;

			}
			if(flMaskRed.activeSelf)
			{
				flMaskRed.GetComponentInChildren<UISprite>().fillAmount = m_TimerTime / 20.0f;
			}
			if(flMaskYellow.activeSelf)
			{
			flMaskYellow.GetComponentInChildren<UISprite>().fillAmount = m_TimerTime / 20.0f;
			}
		}
	}

}
