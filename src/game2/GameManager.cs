/*
 * Keeps per-game history for a Game and builds card objects from map data. init must run before
 * the history methods, since it creates the shuffle history list and the GameHistory. Calling init
 * again replaces the list with an empty one but reuses and reinitialises the same GameHistory. The
 * shuffle history is a stack of card numbers kept beside the general history, and each push also
 * records a shuffle-change entry there.
 */
using UnityEngine;
using System.Collections.Generic;

using game.data.mapdata;

namespace game2
{
	public class GameManager
	{
		public Game					m_game;
		/// <summary>
		/// Used as a stack: pushes append, and reads take the last element.
		/// </summary>
		private List<int>			C_shuffleCardHistory;	//가방 히스토리
		public GameHistory			C_gameHistory;			//게임전체 히스토리
		
		public GameManager(Game _game){
			m_game = _game;
		}
		
		public void init(){

			// Both branches end with a new empty list, so every init drops earlier shuffle
			// history.
			if (C_shuffleCardHistory == null) {
				C_shuffleCardHistory = new List<int> ();
			} else {
				C_shuffleCardHistory = null;
				C_shuffleCardHistory = new List<int>();
			}
			if (C_gameHistory == null) {
				C_gameHistory = new GameHistory ();
			}
			C_gameHistory.init ();
		}
		
		//셔플 카드 히스토리 작업
		public void addShuffleCardHistory( int _cardNum )
		{
			// The general history gets only a marker entry with null and -1 arguments; the card
			// number itself is stored only in C_shuffleCardHistory.
			C_gameHistory.addHistory (GameHistory.HISTORY_TYPE_SHUFFLE_CHANGE, null, -1, null, -1 );
			C_shuffleCardHistory.Add( _cardNum );
		}
		
		/// <summary>
		/// Pops by default or peeks when _isDelete is false, and an empty history returns
		/// CardCommon.EMPTY either way. With [4, 9], a pop returns 9 and leaves [4], while a peek
		/// returns 9 and keeps both.
		/// </summary>
		public int getShuffleCardLastHistory( bool _isDelete = true )
		{
			int		_returnVal = 0;
			
			if( _isDelete == true )
			{
				
				if (C_shuffleCardHistory.Count != 0) {
					_returnVal = C_shuffleCardHistory [ C_shuffleCardHistory.Count-1 ];
					C_shuffleCardHistory.RemoveAt (C_shuffleCardHistory.Count-1);
				} else {
					_returnVal = CardCommon.EMPTY;
				}
			}
			else
			{
				_returnVal = (C_shuffleCardHistory.Count != 0) ? C_shuffleCardHistory[ C_shuffleCardHistory.Count-1 ] : CardCommon.EMPTY;
			}
			return _returnVal;
		}
		
		public int getShuffleCardHistorySize()
		{
			return C_shuffleCardHistory.Count;
		}
		
		//저장데이터 카드를 출력할수 있게 처리한다
		public CardData addCard( game.data.mapdata.MapData _cardData ){
			
			//일반카드 , 미션카드 , 이벤트 카드 체크
			bool _isMissionCard 	= ( _cardData.mission == 1 ) 	? true : false;
			// Both flags are true only for a stored value of exactly 1; any other value, such as 0
			// or 2, reads as false.
			bool _isEvertCard 		= ( _cardData.evert == 1 )		? true : false;
			
			CardData returnCard = null;
			//카드 종류에 따라 생성하고 array에 전달해줌.
			switch( _cardData.obstacle ){
				
				
				// Lock and double lock both build a LockCard, with the obstacle code passed along
				// as the last argument. The obstacle data goes in as a string here and for
				// KeyCard.
				case CardCommon.OBSTACLE_LOCK_CARD:				/** 자물쇠 카드 */
				case CardCommon.OBSTACLE_DOUBLE_LOCK_CARD:			/** 자물쇠 카드 */
					returnCard = new LockCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard, _cardData.obstacledata.ToString(),_cardData.obstacle );
					break;
				case CardCommon.OBSTACLE_KEY_CARD:				/** 열쇠 카드 */
					returnCard = new KeyCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard, _cardData.obstacledata.ToString() );
					break;
				case CardCommon.OBSTACLE_MULTI_LIFE_CARD:		/** 목숨 카드 */
					// Count-carrying cards take obstacledata unchanged, while joker, gold, random,
					// carpet, invert, knife and event cards are built without it.
					returnCard = new MultiLifeCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value, _isMissionCard, _isEvertCard, _cardData.obstacledata ); 
					break;
				case CardCommon.OBSTACLE_MULTI_COMBO_CARD:		/** 멀티 콤보 카드 */
					returnCard = new MultiComboCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard, _cardData.obstacledata ); 
					break;
				case CardCommon.OBSTACLE_CHANGE_CARD:			/** 체인지 카드 */
					returnCard = new ChangeCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard, _cardData.obstacledata ); 
					break;
				case CardCommon.OBSTACLE_MUMMY_CARD:			/** 미라 카드 */
					returnCard = new MummyCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard, _cardData.obstacledata ); 
					break;
				case CardCommon.OBSTACLE_JOKER_CARD:			/** 조커 카드 */
					returnCard = new OjokerCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard ); 
					break;
				case CardCommon.OBSTACLE_BOMB_CARD:				/** 폭탄 카드 */
					returnCard = new BombCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard,_cardData.obstacledata ); 
					break;
				case CardCommon.OBSTACLE_GOLD_CARD:				/** 금화 카드 */
					returnCard = new GoldCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard ); 
					break;
				case CardCommon.OBSTACLE_TURN_CARD:				/** IS 카드 */
					returnCard = new TurnCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard, _cardData.obstacledata ); 
					break;
				case CardCommon.OBSTACLE_RANDOM_CARD:				/** 랜덤 카드 */
					returnCard = new RandomCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard ); 
					break;
				case CardCommon.OBSTACLE_BRUSH_UP_CARD:				/** BrsuhUp 카드 */
					returnCard = new BrushCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard, _cardData.obstacledata ); 
					break;
				case CardCommon.OBSTACLE_CHANGE_REVERSE_CARD:		/** Change Reverse 카드 */
					returnCard = new ChangeReverseCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard, _cardData.obstacledata ); 
					break;
				case CardCommon.OBSTACLE_PLUS_CARD:					/** 플러스 카드 */
					returnCard = new PlusCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard, _cardData.obstacledata ); 
					break;
				case CardCommon.OBSTACLE_CARPET_CARD:				/** 양탄자 카드 */
					returnCard = new CarpetCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard ); 
					break;
				case CardCommon.OBSTACLE_INVERT_CARD:				/** 반전 카드 */
					returnCard = new InvertCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard ); 
					break;
				case CardCommon.OBSTACLE_KNIFE_CARD:				/** 칼 카드 */
					returnCard = new KnifeCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard ); 
					break;
				case CardCommon.OBSTACLE_HAT_CARD:				/** 모자 카드 */
					returnCard = new HatCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard,_cardData.obstacledata ); 
					break;
					
					//--------------------이벤트 전용-----------------------
				case CardCommon.OBSTACLE_EVENT_HALLOWEEN_CARD:				/** 핼로윈 카드 */
					returnCard = new HalloweenCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard ); 
					break;
					
				case CardCommon.OBSTACLE_EVENT_THANKS_CARD:				/** Thanks 카드 */
					returnCard = new ThanksCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard ); 
					break;
					
				case CardCommon.OBSTACLE_EVENT_PATRICK_CARD:				/** St.Patrick 카드 */
					returnCard = new PatrickCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value,_isMissionCard, _isEvertCard ); 
					break;
					//--------------------이벤트 전용 끝-----------------------
				default:							/** 기본 일반 카드 */ 
					returnCard = new NormalCard( _cardData.x, _cardData.y, _cardData.z, _cardData.value, _isMissionCard, _isEvertCard ); 
					break;
			}
			return returnCard;
		}
		
		/// <summary>
		/// Ignores _gameLevel and returns a new empty object.
		/// </summary>
		public object getGameCardData( int _gameLevel )
		{
			object		_gameData = new object();
			
			return		_gameData;
		}
	}
}
