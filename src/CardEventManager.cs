/*
 * Dispatches card interaction events by name. sendEvent stores the card-type index, event name and
 * card object, then runs eventListener at once through the dispatcherListener delegate. For moves
 * and swings, eventListener builds a new card of the class matching FuncIndex into the static
 * targetCard. It then hands the real card object to Game.C_cardMotion or CardMotion, and a move
 * also adds a point effect and score text. Hold events pass a HoldArea or HoldCard to
 * CardMotion.HoldIn or HoldOut. FuncIndex and targetCard are static, so all instances share them
 * and each sendEvent overwrites them.
 */
using UnityEngine;

public class CardEventManager {
	public delegate void dispatcher (); 
	public event dispatcher dispatcherListener;
	private string eventType;
	
	/// <summary>
	/// Card-type indices compared against FuncIndex. They are mutable static ints, not constants,
	/// so they cannot serve as switch case labels; eventListener tests them in if/else chains
	/// instead.
	/// </summary>
	public static int HoldA = 1;
	/// <summary>
	/// Static, so it is shared by every instance and set by sendEvent just before the listener
	/// runs. Its default of 0 matches None and no card index.
	/// </summary>
	public static int FuncIndex;
	public static int Util = 2;
	public static int BombC = 3;
	public static int ChangeC = 4;
	public static int GoldC = 5;
	public static int HoldC = 6;
	public static int HoldL = 7;
	public static int KeyC = 8;
	public static int LockC = 9;
	public static int MultiComb = 10;
	public static int MultiC = 11;
	public static int MummyC = 12;
	public static int NormalC = 13;
	public static int OjokerC = 14;
	public static int ShuffleC = 15;
	public static int ThiefC = 16;
	public static int SolitaireU = 17;
	public static int TurnC = 18;
	public static int RandomC = 19;
	public static int BrushC = 20;
	public static int ChangeRevC = 21;
	public static int PlusC = 22;
	public static int DoubleLockC = 23;
	public static int CarpetC = 24;
	public static int InvertC = 25;
	public static int KnifeC = 26;
	/** 모자 */
	public static int HatC = 27;
	
	//--------------------이벤트 전용-----------------------
	/**핼로윈 카드 인덱스 */
	public static int HalloweenC = 90;
	/**Thanks 카드 인덱스 */
	public static int ThanksC = 91;
	/**St.Patric 카드 인덱스 */
	public static int PatrickC = 92;
	//--------------------이벤트 전용 끝-----------------------
	
	private object FuncObj;
	/// <summary>
	/// Card object passed to sendEvent. Each case casts it to the type it expects (CardData, a card
	/// subclass, HoldArea or HoldCard), and an as-cast to the wrong type yields null.
	/// </summary>
	private object CardDataobj;
	
	public static int None;
	
	/// <summary>
	/// Static, so all instances share it; it keeps the card built by the most recent event until
	/// the next event replaces it.
	/// </summary>
	public static CardData targetCard;
	
	
	public CardEventManager (){
		
	}
	
	/// <summary>
	/// _send is used only for the CardEvent built at the end, _func selects the card class and _obj
	/// is the card or hold area acted on. All three fields are set before the delegate fires
	/// because eventListener takes no arguments and reads them instead.
	/// </summary>
	public void sendEvent(string _type,object _send,int _func, object _obj ) {
		
		FuncIndex = _func;
		
		eventType = _type;
		
		CardDataobj = _obj;
		
		// Paired with the removeEventHandlers call at the end of every case in eventListener, so
		// only one subscription is left between calls.
		this.dispatcherListener += new dispatcher(eventListener);
		
		// Invokes the delegate synchronously, so eventListener has finished before the CardEvent
		// below is constructed.
		dispatcherListener();
		
		

		new CardEvent(_type, _send);
	}
	
	public void removeEventHandlers() {
		// A new delegate with the same target and method compares equal, so this removes one
		// earlier subscription of eventListener; with none present it does nothing.
		this.dispatcherListener -= new dispatcher (eventListener);
	}
	

	
	/// <summary>
	/// Every case must end by calling removeEventHandlers. An event name with no case leaves the
	/// subscription in place, so the next sendEvent would run this listener twice.
	/// </summary>
	void eventListener(){
		
		c_util.G_LOG("eventListener     "+eventType);
		
		// Each event starts from a blank CardData. FuncIndex values with no branch below, such as
		// HoldA, Util, HoldC, ThiefC or DoubleLockC, keep this blank card as targetCard.
		targetCard = new CardData();
		
		// Cleared on every event, whatever its name.
		Game.b_plusCard = false;
		switch (eventType) {
			
		case "cardmove":
			
			Game.isCardMove = true;
			
			// No card is built for SolitaireU, so targetCard stays the blank CardData.
			if( FuncIndex == SolitaireU ){
				
			}
			else if( FuncIndex == BombC ){
				// In this and every branch below, the position, value and flag arguments are read
				// from the blank CardData made above, not from CardDataobj. Only the last,
				// type-specific argument comes from CardDataobj, and its as-cast gives null unless
				// FuncIndex matches the object's real class.
				targetCard = new BombCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as BombCard).m_bombCount
				);
			}
			else if(FuncIndex == ChangeC ){
				// Only this branch checks the type first: a CardDataobj that is not a ChangeCard
				// gives a change count of 0 instead of a null dereference.
				targetCard = new ChangeCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj is ChangeCard ? (CardDataobj as ChangeCard).m_changeCount : 0)
					);
			}
			else if(FuncIndex == GoldC ){
				targetCard = new GoldCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard 				
					);
			}
			else if(FuncIndex == HoldL ){
				// The extra argument comes from a static call on HoldLockCard rather than from
				// CardDataobj; the ShuffleC branch does the same with ShuffleChangeCard.
				targetCard = new HoldLockCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					HoldLockCard.getmummyCount()
					);
			}
			else if(FuncIndex == KeyC ){
				targetCard = new KeyCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as KeyCard).getkeyName()
					);
			}
			else if(FuncIndex == LockC ){
				targetCard = new LockCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as LockCard).getkeyName(),
					targetCard.m_type
					);
			}
			else if(FuncIndex == MultiComb ){
				targetCard = new MultiComboCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as MultiComboCard).getcombo()
					);
			}
			else if(FuncIndex == MultiC ){
				// MultiC here and MummyC below pass a fixed 0 instead of reading a count from
				// CardDataobj.
				targetCard = new MultiLifeCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					0
					);
			}
			else if(FuncIndex == MummyC ){
				targetCard = new MummyCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					0
					);
			}
			else if(FuncIndex == NormalC ){
				targetCard = new NormalCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard 				
					);
			}
			else if(FuncIndex == OjokerC ){
				targetCard = new OjokerCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard 			
					);
			}
			else if(FuncIndex == ShuffleC ){
				targetCard = new ShuffleChangeCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					ShuffleChangeCard.getmummyCount()
					);
			}
			else if(FuncIndex == TurnC ){
				targetCard = new TurnCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as TurnCard)._turnCount
					);
			}
			else if(FuncIndex == RandomC ){
				targetCard = new RandomCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard
					);
			}
			else if(FuncIndex == BrushC ){
				targetCard = new BrushCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as BrushCard)._currChangeCount
					);
			}
			else if(FuncIndex == ChangeRevC ){
				targetCard = new ChangeReverseCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as ChangeReverseCard).m_changeCount
					);
			}
			else if(FuncIndex == PlusC ){
				targetCard = new PlusCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as PlusCard)._plusCount
					);
			}
			else if(FuncIndex == CarpetC ){
				targetCard = new CarpetCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard 				
					);
			}
			else if(FuncIndex == InvertC ){
				targetCard = new InvertCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard 				
					);
			}
			else if(FuncIndex == KnifeC ){
				targetCard = new KnifeCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard 				
					);
			}
			else if(FuncIndex == HatC ){
				targetCard = new HatCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard,
					(CardDataobj as HatCard).hatCount 
					);
			}
			else if(FuncIndex == HalloweenC ){
				// The event-only indices are handled only in this cardmove chain; card_swing has
				// no branch for them.
				targetCard = new HalloweenCard (targetCard.m_posX, targetCard.m_posY, targetCard.m_posZ, targetCard.m_value, targetCard.m_isMissionCard, targetCard.m_isEvertCard);
			}
			else if(FuncIndex == ThanksC ){
				targetCard = new ThanksCard (targetCard.m_posX, targetCard.m_posY, targetCard.m_posZ, targetCard.m_value, targetCard.m_isMissionCard, targetCard.m_isEvertCard);
			}
			else if(FuncIndex == PatrickC ){
				targetCard = new PatrickCard (targetCard.m_posX, targetCard.m_posY, targetCard.m_posZ, targetCard.m_value, targetCard.m_isMissionCard, targetCard.m_isEvertCard);
			}
			
			c_util.G_LOG(" move targetCard.m_isTimerCard "+targetCard.m_isTimerCard);

			//카드 이펙트 
			int effectPoint = 0;
			// effectPoint adds 2 for a timer card and the rebuilt card's _plusCount for a plus
			// obstacle. For example, a timer plus card with _plusCount 3 gives 5, and 0 means no
			// effect.
			if (targetCard.m_isTimerCard == true) effectPoint = effectPoint + 2;
			// Game.m_card[Game.clickindex] is the clicked card. When it is a plus obstacle, the
			// cast needs targetCard to have been built as a PlusCard, meaning FuncIndex must be
			// PlusC.
			if (Game.m_card[Game.clickindex].m_type == CardCommon.OBSTACLE_PLUS_CARD) effectPoint = effectPoint + (targetCard as PlusCard)._plusCount;
			// The effect is placed at CardDataobj's grid position, all terms scaled by SCALE_X or
			// SCALE_Y. x adds (posX+1) half card widths, posX spacings and the start and fix
			// offsets, so posX 2 gives three half widths plus two spacings. y counts rows down
			// from CARD_Y_MAX, so a larger posY gives a smaller y.
			if (effectPoint > 0) {
				//위치
				Vector2 pointSpot = new Vector2(
					((((CardDataobj as CardData).m_posX + 1) * ((CardCommon.CARD_WIDTH * game.define.CONST_VALUE.SCALE_X) / 2f)) + (CardCommon.START_POS_X * game.define.CONST_VALUE.SCALE_X) + (CardCommon.CARD_SPACE_WIDTH * game.define.CONST_VALUE.SCALE_X * ((CardDataobj as CardData).m_posX)) + game.define.CONST_VALUE.FIX_X), 
					((CardCommon.CARD_Y_MAX - (CardDataobj as CardData).m_posY) * ((CardCommon.CARD_HEIGHT * game.define.CONST_VALUE.SCALE_Y) / 2f)) + (CardCommon.START_POS_Y * game.define.CONST_VALUE.SCALE_Y) + (CardCommon.CARD_SPACE_HEIGHT * game.define.CONST_VALUE.SCALE_Y * (CardCommon.CARD_Y_MAX-(CardDataobj as CardData).m_posY)));
				Game.addCardEffect (effectPoint, pointSpot, 1);
			}
			
			
			//시간 카드 보상처리 
			if ((targetCard.m_type != CardCommon.TYPE_JOKER_CARD) && (targetCard.m_type != CardCommon.TYPE_SHUFFLE_CARD)) {
				// Joker and shuffle types get no score text. A gold obstacle under the click shows
				// a computed score, and any other card shows the default text.
				if (Game.m_card[Game.clickindex].m_type == CardCommon.OBSTACLE_GOLD_CARD) {
					c_util.G_LOG(" targetCard   "+targetCard.m_value);
					// 1000 plus CARD_COMBO_MULTI_SCORE for each step of the current combo; with a
					// combo of 0 the text reads 1000.
					int gScore = 1000 + GameCommon.CARD_COMBO_MULTI_SCORE * Game.C_gameData.getcombo();
					targetCard.scoreTextEffect (gScore.ToString ());
				} else {
					targetCard.scoreTextEffect ();
				}
			}
			
			// The real clicked card object is moved, not the rebuilt targetCard, which only
			// supplies the effect and score text above.
			Game.C_cardMotion.MoveCard(CardDataobj as CardData,Game.C_shuffleCard);
			targetCard.removeEventHandlers();
			this.removeEventHandlers();
			
			break;
		
		case "hold_in":
			// For hold_in, CardDataobj is a HoldArea and the card it holds is moved into it. Any
			// other FuncIndex does nothing but unsubscribe.
			if( FuncIndex == HoldA )
			{
				
				CardData _holdcard = (CardDataobj as HoldArea).m_holdCard;
				CardMotion.HoldIn(_holdcard,(CardDataobj as HoldArea));
			}
			
			this.removeEventHandlers();
			break;
		
		case "hold_out":
			
			if( FuncIndex == HoldC )
			{
				c_util.G_LOG( "targetCard.m_value"+targetCard.m_value);
				// Only the blank card's value is carried over; the hold area comes from the
				// HoldCard being released.
				targetCard = new HoldCard (
					targetCard.m_value, 				
					(CardDataobj as HoldCard).m_holdArea
					);
			}
			// Runs for every FuncIndex; when FuncIndex is not HoldC it receives the blank
			// CardData.
			CardMotion.HoldOut(targetCard,Game.C_shuffleCard);
			
			this.removeEventHandlers();
			break;
		
		case "click_miss":
			
			// A missed click only clears the move flag.
			Game.isCardMove = false;
			
			this.removeEventHandlers();
			break;
			
		case "card_swing":
		
			c_util.G_LOG("  swing ");
			
			// The swing chain below mirrors the cardmove chain, except that the event-only indices
			// leave targetCard blank here.
			Game.isCardMove = false;
			
			if( FuncIndex == SolitaireU )
			{
				
			}
			else if( FuncIndex == BombC ){
				
				targetCard = new BombCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as BombCard).m_bombCount
				);
			}
			else if(FuncIndex == ChangeC ){
				
				targetCard = new ChangeCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj is ChangeCard ? (CardDataobj as ChangeCard).m_changeCount : 0)
					);
			}
			else if(FuncIndex == GoldC ){
				
				targetCard = new GoldCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard 				
					);
			}
			else if(FuncIndex == HoldL ){
				
				targetCard = new HoldLockCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					HoldLockCard.getmummyCount()
					);
			}
			else if(FuncIndex == KeyC ){
				
				targetCard = new KeyCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as KeyCard).getkeyName()
					);
			}
			else if(FuncIndex == LockC ){
				
				targetCard = new LockCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as LockCard).getkeyName(),
					targetCard.m_type
					);
			}
			else if(FuncIndex == MultiComb ){
				
				targetCard = new MultiComboCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as MultiComboCard).getcombo()
					);
			}
			else if(FuncIndex == MultiC ){
				
				targetCard = new MultiLifeCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					0
					);
			}
			else if(FuncIndex == MummyC ){
				targetCard = new MummyCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					0
					);
			}
			else if(FuncIndex == NormalC ){
				
				targetCard = new NormalCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard 				
					);
			}
			else if(FuncIndex == OjokerC ){
				
				targetCard = new OjokerCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard 			
					);
			}
			else if(FuncIndex == ShuffleC ){
				
				targetCard = new ShuffleChangeCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					ShuffleChangeCard.getmummyCount()
					);
			}
			else if(FuncIndex == TurnC ){
				
				targetCard = new TurnCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as TurnCard)._turnCount
					);
			}
			else if(FuncIndex == RandomC ){
				
				targetCard = new RandomCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard
					);
			}
			else if(FuncIndex == BrushC ){
				
				targetCard = new BrushCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as BrushCard)._currChangeCount
					);
			}
			else if(FuncIndex == ChangeRevC ){
				targetCard = new ChangeReverseCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as ChangeReverseCard).m_changeCount
					);
			}
			else if(FuncIndex == PlusC ){
				targetCard = new PlusCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard, 				
					(CardDataobj as PlusCard)._plusCount
					);
			}
			else if(FuncIndex == CarpetC ){
				targetCard = new CarpetCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard 				
					);
			}
			else if(FuncIndex == InvertC ){
				targetCard = new InvertCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard 				
					);
			}
			else if(FuncIndex == KnifeC ){
				targetCard = new KnifeCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard 				
					);
			}
			else if(FuncIndex == HatC ){
				targetCard = new HatCard (
					targetCard.m_posX, 				
					targetCard.m_posY, 				
					targetCard.m_posZ, 				
					targetCard.m_value, 					
					targetCard.m_isMissionCard, 			
					targetCard.m_isEvertCard,
					(CardDataobj as HatCard).hatCount
					);
			}
			// Unsubscribing before the early return keeps one subscription per sendEvent even when
			// no swing is started.
			this.removeEventHandlers();
			
			// When the rebuilt card reports a swing already playing, CardSwing is skipped.
			if(targetCard.IS_PLAYING_SWING_MOTION ) return;

			// Swings the real card object rather than targetCard.
			CardMotion.CardSwing(CardDataobj as CardData);
			
			
			break;
		}
	}
	

}
