/*
 * Keeps the state of one game in progress: score, combo and best combo, move turns, active item
 * flags, the card deck, and the counters reported to the server when the game ends. init resets
 * all of this for a new level and picks the deck count. initCardDeck then fills and shuffles the
 * deck and calls cardDeckComboSetting, which takes runs of consecutive numbers out of the deck and
 * splices them back in as combo runs. During play, addScore drives addCombo, which updates the
 * combo windows and plays comboSound. getCardNum, removeCardNum and pushCardDeck read and change
 * the deck list.
 */
using UnityEngine;
using System.Collections.Generic;
using game.data.mapdata;


public class GameData
{
    #region member
    public bool IS_DEV_TEST = false;
    public int TEST_COUNT = 1;
    public int TEST_SUCCESS = 0;
    public bool TEST_ISRUN = false;
	
    public bool _isCurrentLevelAccess = false;
    public int _moveTurnCount = 0;   // 이동 턴 카운트

    //	게임 결과 데이터
    public int RemainCardDeck;
    public int RemainTargetCard;
    public int RemainIngameCard;
    public int Use_AddCard;
    public int Use_AddTime;
    public int Use_Joker;
    public int Use_Hold;
    public int Use_Undo;
    public int Use_Ingameitem1;
    public int Use_Ingameitem2;
    public int Use_Ingameitem3;
    public int GamePlayCount = 0;

    public List<int> m_missionData;

    /// <summary>
    /// Holds card numbers 1 to 13. The last element is the one getCardNum returns and the place
    /// pushCardDeck adds to when _isTop is set; index 0 is the bottom.
    /// </summary>
    public List<int> m_cardDeck;    //카드덱
    public int m_currLevel;         //현재 레벨
    private int m_combo;            //연속된 콤보    
    private int m_score;          //점수

    public int m_bestCombo;         //최고콤보
    public int m_FailCode;          //실패코드    

    public bool m_IsHighlight = false;  //하이라이트 아이템 설정
    public bool m_IsLifeUp = false;     //라이프 아이템 설정
    public bool m_IsCoinUp = false;         //2배의 동전을 얻게됨	
    public bool m_IsFlip = false;           //가지고 있는 셔플 카드를 흥미진진하게 에니매이션 한 알려줌 
    public bool m_IsScoreUp = false;        //30%의 추가 점수가 얻었다	
    public bool m_IsHoldPlus = false;     	//홀드 카드가 가능	
    public bool m_IsShuffleCardAdd = false; //셔플 카드 10장 추가 함 
    public bool m_IsJokerCardAdd = false;   //조커가 1개를 추가
    public bool m_IsMultiply = false;             //곱하기 배율 아이템 사용중	
    public bool m_IsSocialCardItem = false;       //초대장 카드 아이템 사용중 

    public int m_hammerItemNum = 0;        //망치 카드 남은 갯수
    public int m_numberChangeItemNum = 0;  //숫자바꾸기 남은 갯수
    public int m_magnetItemNum = 0;        //자석 남은 갯수
    public bool m_IsHammerItem = false;			//망치 카드 사용하고 있는지?
    public bool m_IsNumberChangeItem = false;      //숫자바꾸기 사용하고 있는지?
    public bool m_IsMagnetItem = false;

    public bool m_MissionCombo = false;
    public int m_MissionComboData = 0;

    public bool m_MissionTime = false;
    public int m_MissionTimeData = 0;

    public List<MapData> m_cardMappArr = null;
    public int LastGame_AreaID = -1;
    public int LastGame_Level = -1; 
	
    public int LastAceessGame_Level = -1; 

    public int cardDeckCount = 0;

    public string LastHelpUserID = "";
    #endregion member

    #region Function

    /// <summary>
    /// Must run before initCardDeck, because it sets cardDeckCount and m_cardMappArr, which the
    /// deck build and the combo setting read.
    /// </summary>
    public void init(List<MapData> _cardMapArr, int _level)
    {
        m_currLevel = _level;
        m_combo = 0;
        m_score = 0;

        m_bestCombo = 0;

        m_IsShuffleCardAdd = m_IsJokerCardAdd = m_IsMultiply = m_IsSocialCardItem = false;
        m_FailCode = GameCommon.MISSION_SUCCESS;
        m_IsHammerItem = m_IsNumberChangeItem = m_IsMagnetItem = false;

        m_missionData = null;

        m_cardMappArr = _cardMapArr;

        LastHelpUserID = "";
        game.define.GLOBAL_SM.LastHelpUserID = "";

        RemainCardDeck = RemainTargetCard = RemainIngameCard = Use_AddCard = Use_AddTime = Use_Joker = Use_Hold = Use_Undo
                      = Use_Ingameitem1 = Use_Ingameitem2 = Use_Ingameitem3 = 0;

        _moveTurnCount = 0;

        // When the player is logged out, the count comes from the level table instead, indexed by
        // select_level - 1, so level 1 reads entry 0.
        cardDeckCount = game.define.GLOBAL_SM.n_carddeck_count;
        if (!game.define.GLOBAL_SM.bLogin)
        {
            cardDeckCount = int.Parse(c_xmlLoad.gameInfoObj[game.define.GLOBAL_SM.select_level - 1]["carddeck_count"]);
        }
    }

    //턴 점수
    public void trunCountAdd(bool bo)
    {
        // The count is copied into GAME_STATE.CURRENT_LOG_TURNCOUNT and passed to SolitaireUtil;
        // gameEnd later reports it as turncount.
        _moveTurnCount++;
        game.define.GAME_STATE.CURRENT_LOG_TURNCOUNT = Game.C_gameData._moveTurnCount;
        SolitaireUtil.turnCountAction(_moveTurnCount, bo);


        //모자 장애물일 때 뭔가 바뀌는 턴인지 검사한다.
        if (game.define.CONST_VALUE.HAT_OBSTACLE && Game.C_gameData.m_IsMagnetItem == false)
        {
            // While a magnet item is active, the hat obstacle does not advance on this turn.
            Game.hatEffect.turnCount();
        }

        Game.C_undoWindow.undoAfterAddCount();

    }

    /// <summary>
    /// With _score 0, the amount is derived from the combo before it is raised. At combo 3 it is
    /// 100 + 50 * 3 = 250. That becomes 375 with both the multiply and score-up items, 300 with
    /// multiply alone, and 325 with score-up alone; the int cast drops any fraction. The value
    /// returned is the amount after multipliers, even when the total was clamped.
    /// </summary>
    public int addScore(int _score = 0, bool _iscombo = true)
    {
        int retScore = (_score == 0) ? (GameCommon.CARD_DEFULT_SCORE + (GameCommon.CARD_COMBO_MULTI_SCORE * m_combo)) : _score;

        if (retScore > 0)         // 음수 로 더할 때는 배수적용이 안되게
        {
            if (m_IsMultiply && m_IsScoreUp)
            {   //이중 배수 
                retScore = (int)(retScore * 1.5);
            }
            else if (m_IsMultiply)
            {   //곱하기 20% 배수
                retScore = (int)(retScore * 1.2);
            }
            else if (m_IsScoreUp)
            {   //30%점수
                retScore = (int)(retScore * 1.3);
            }
        }

        m_score += retScore;

        // A miss worth -50 on a score of 30 leaves the score at 0, not -20.
        if (m_score < 0)        //점수가 마이너스 나오는것 방지
            m_score = 0;

        // Only a positive amount with _iscombo set raises the combo. A non-positive amount, or
        // _iscombo false, resets the combo to 0.
        if (retScore > 0 && _iscombo)   // 음수 로 더할 때는 콤보오르면 안되게
            addCombo(false);
        else
        {
            addCombo(true);  // 카드 플러스된게 아닌 음수일 때 콤보 초기화
            Game.txtSetting();
        }

        Game.C_scoreGaugeWindow.setGauge(m_score);

        return retScore;
    }

    //카드 매칭시 콤보 값 셋팅
    public void addCombo(bool _isinit = false)
    {
        // A reset sets the combo to 0 and plays no sound. A raise updates m_bestCombo, so it holds
        // the highest combo reached since init.
        if (_isinit)
        {
            m_combo = 0; // 0콤보
        }
        else
        {
            m_combo++;

            if (m_bestCombo < m_combo)
            {
                m_bestCombo = m_combo;
            }

            string frame = ((m_combo < 12) ? m_combo.ToString() : "12");

            comboSound();

        }

        //comboGauge 작동중 
        if (game.define.GLOBAL_SM.max_level >= 4)
        {
            // The combo gauge and C_ComboRabitWindow are only updated once max_level reaches 4.
            // They receive true on a raise and false on a reset.
            Game.C_comboGaugeWindow.comboStateSetting(!_isinit);
            Game.C_ComboRabitWindow.comboStateSetting(!_isinit);
        }

        //콤보윈도우
        Game.C_comboTextWindow.comboSetting(m_combo);

        Game.txtSetting();

		SolitaireUtil.CheckComboCard();

        if (game.define.CONST_VALUE.COMBO_TEXT_SYSTEM)
        {
            Game.C_comboTextSystem.setComboText();
        }

    }

    //콤보에 따른 배경음악 소리내기
    public void comboSound()
    {
        // Combos above 10 reuse the tenth sound, so combo 14 plays INGAME_EFF6_10. A combo of 0
        // matches no case and plays nothing, and nothing plays at all while EFF_ON is false.
        int comboNum = ((m_combo < 10) ? m_combo : 10);
        switch (comboNum)
        {
            case 1:
                if (game.define.GLOBAL_SM.EFF_ON)
                {
                    AudioController.Play(SOUND_TYPE.INGAME_EFF6_1);
                }
                break;
            case 2:
                if (game.define.GLOBAL_SM.EFF_ON)
                {
                    AudioController.Play(SOUND_TYPE.INGAME_EFF6_2);
                }
                break;
            case 3:
                if (game.define.GLOBAL_SM.EFF_ON)
                {
                    AudioController.Play(SOUND_TYPE.INGAME_EFF6_3);
                }
                break;
            case 4:
                if (game.define.GLOBAL_SM.EFF_ON)
                {
                    AudioController.Play(SOUND_TYPE.INGAME_EFF6_4);
                }
                break;
            case 5:
                if (game.define.GLOBAL_SM.EFF_ON)
                {
                    AudioController.Play(SOUND_TYPE.INGAME_EFF6_5);
                }
                break;
            case 6:
                if (game.define.GLOBAL_SM.EFF_ON)
                {
                    AudioController.Play(SOUND_TYPE.INGAME_EFF6_6);
                }
                break;
            case 7:
                if (game.define.GLOBAL_SM.EFF_ON)
                {
                    AudioController.Play(SOUND_TYPE.INGAME_EFF6_7);
                }
                break;
            case 8:
                if (game.define.GLOBAL_SM.EFF_ON)
                {
                    AudioController.Play(SOUND_TYPE.INGAME_EFF6_8);
                }
                break;
            case 9:
                if (game.define.GLOBAL_SM.EFF_ON)
                {
                    AudioController.Play(SOUND_TYPE.INGAME_EFF6_9);
                }
                break;
            case 10:
                if (game.define.GLOBAL_SM.EFF_ON)
                {
                    AudioController.Play(SOUND_TYPE.INGAME_EFF6_10);
                }
                break;
        }
    }

    //카드덱 초기화
    public void initCardDeck()
    {
        // Reuses the existing list when there is one, so any other reference to that list sees the
        // new contents.
        if (m_cardDeck != null)
        {
            m_cardDeck.Clear();
        }
        else
        {
            m_cardDeck = new List<int>();
        }


        // Builds cardDeckCount copies of the numbers 1 to 13, so a count of 2 gives 26 cards. A
        // count of 0 or less leaves the deck empty.
        for (int i = 0; i < cardDeckCount; i++)
        {
            for (int j = 1; j < 14; j++)
            {
                m_cardDeck.Add(j);
            }
        }

        //가지고있는 데이터는 초기값으로 셔플을 실행 
        for (int i = 0; i < m_cardDeck.Count; i++)
        {
            // Each position is swapped with a random position anywhere in the list. Random.Range
            // with int arguments excludes its upper bound, so the index stays in range.
            int randmp = Random.Range(0, m_cardDeck.Count);			//두 카드의 인덱스를 무작위 추출

            int tmp = m_cardDeck[i];				// 랜덤으로 추출된 두 카드의 위치를 교환
            m_cardDeck[i] = m_cardDeck[randmp];
            m_cardDeck[randmp] = tmp;
        }
        cardDeckComboSetting();
    }

    //카드덱 뒤에서 카드를 가져옴
    public int getCardNum()
    {
        // Shuffles the whole deck in place on every call, then returns the last card without
        // removing it. An empty deck returns 0.
        if (m_cardDeck.Count > 0)
        {

            for (int i = 0; i < m_cardDeck.Count; i++)
            {
                int randmp = Random.Range(0, m_cardDeck.Count);			//두 카드의 인덱스를 무작위 추출

                int tmp = m_cardDeck[i];				// 랜덤으로 추출된 두 카드의 위치를 교환
                m_cardDeck[i] = m_cardDeck[randmp];
                m_cardDeck[randmp] = tmp;
            }

            return m_cardDeck[m_cardDeck.Count - 1];
        }
        else
        {
            return 0;
        }
    }

    //카드덱에서 카드를 넘버를 찾아 없앰
    public void removeCardNum(int _num)
    {
        // Removes only the first matching card and does nothing when the number is absent. A match
        // also clears Game.bcheat.
        for (int i = 0; i < m_cardDeck.Count; i++)
        {
            if (m_cardDeck[i] == _num)
            {
				Game.bcheat = false;
                m_cardDeck.RemoveAt(i);
                break;
            }
        }
    }

    //카드덱 콤보 셋팅
    public void cardDeckComboSetting()
    {
        int totalCardNum = m_cardMappArr.Count;
        int mapCardNum = SolitaireStorage.getFixedNumberCardCount(m_cardMappArr);

        int comboNum = 5;

        int betweenComboNum = 5;

        // When no map data string is set, the run count and run length come from the level table.
        // Otherwise they come from the combo ranges already stored in GLOBAL_SM. If either value
        // is 0, the deck is left as it is.
        if (game.define.GLOBAL_SM.strMapData == null)
        {
            #region ori
            game.define.GLOBAL_SM.n_combo_frequency_min = int.Parse(c_xmlLoad.gameInfoObj[game.define.GLOBAL_SM.select_level - 1]["combo_frequency_min"]);
            game.define.GLOBAL_SM.n_combo_frequency_max = int.Parse(c_xmlLoad.gameInfoObj[game.define.GLOBAL_SM.select_level - 1]["combo_frequency_max"]);

            game.define.GLOBAL_SM.n_combo_min = int.Parse(c_xmlLoad.gameInfoObj[game.define.GLOBAL_SM.select_level - 1]["combo_min"]);
            game.define.GLOBAL_SM.n_combo_max = int.Parse(c_xmlLoad.gameInfoObj[game.define.GLOBAL_SM.select_level - 1]["combo_max"]);

            comboNum = c_util.betweenRan(game.define.GLOBAL_SM.n_combo_frequency_min, game.define.GLOBAL_SM.n_combo_frequency_max); //시나리오에 서 결정
            betweenComboNum = c_util.betweenRan(game.define.GLOBAL_SM.n_combo_min, game.define.GLOBAL_SM.n_combo_max); 			  //시나리오에 서 결정
            #endregion
        }
        else
        {
            comboNum = c_util.betweenRan(game.define.GLOBAL_SM.n_combo_frequency_min, game.define.GLOBAL_SM.n_combo_frequency_max); //시나리오에 서 결정
            betweenComboNum = c_util.betweenRan(game.define.GLOBAL_SM.n_combo_min, game.define.GLOBAL_SM.n_combo_max); 			  //시나리오에 서 결정
        }

        if (comboNum == 0 || betweenComboNum == 0)
        {
            return ;
        }


        List<int> numArr = new List<int>();                 	//콤보 카드에 사용할 숫자
        List<List<int>> comboCardArr = new List<List<int>>();   //콤보 카드 셋팅 할 리스트 배열
        List<int> indexArr = new List<int>();                   //콤보 카드 배열을 셋팅할 인덱스

        int tmp_num;                                        //콤보 카드 제네레이팅용 임시변수
        int comboCardCount = 0;
        for (int i = 0; i < comboNum; i++)
        {
            comboCardArr.Add(new List<int>());

            // Each run starts at a random number from 1 to 13 and counts up, wrapping from 13 to
            // 1, so a run of 3 starting at 12 is 12, 13, 1. Each number in the run is also removed
            // once from the deck.
            tmp_num = Random.Range(0, 13) + 1;
            for (int k = 0; k < betweenComboNum; k++)
            {
                comboCardArr[i].Add(0);

                numArr.Add(tmp_num);
                removeCardNum(tmp_num);
                tmp_num++;
                if (tmp_num > 13)
                {
                    tmp_num = 1;
                }

                comboCardCount++;

                // numArr is cleared after each run, so numArr[k] is the number just added for this
                // run.
                comboCardArr[i][k] = numArr[k];             //콤보 카드 배열 셋팅
            }
            numArr.Clear();
        }

        // card_rest is the number of positions where runs may be placed. For example, 52 map
        // cards, 20 fixed map cards and 2 runs of 3 give |52 - 20 - 6| = 26.
        int card_rest = Mathf.Abs(totalCardNum - mapCardNum - comboCardCount);

        for (int i = 0; i < comboNum; i++)
        {
            int _insertIndex;

            if (i == 0)
            {
                _insertIndex = Random.Range(0, card_rest);
            }
            else
            {
                // Each later run goes after the end of the previous run, keeping runs whole and in order.
                _insertIndex = betweenRan(indexArr[i - 1] + betweenComboNum, card_rest);
            }

            // Each placed run is subtracted from comboCardCount, so card_rest grows by
            // betweenComboNum for the next run; in the example above, 26 becomes 29.
            comboCardCount -= betweenComboNum;
            card_rest = Mathf.Abs(totalCardNum - mapCardNum - comboCardCount);
            indexArr.Add(_insertIndex);
        }

        List<int> cardOrigin = m_cardDeck;
        List<int> allCombineArr = cardOrigin;

        for (int i = 0; i < comboCardArr.Count; i++)
        {
            allCombineArr = arrayCombineIndex(allCombineArr, comboCardArr[i], indexArr[i]);
        }

        // Once at least one run has been spliced, allCombineArr is a new list returned by
        // arrayCombineIndex, so clearing m_cardDeck does not empty it.
        m_cardDeck.Clear();

        for (int i = 0; i < allCombineArr.Count; i++)
        {
            // Inserting each element at index 0 reverses the combined list, so its first element
            // ends up last, which is the end cards are read from.
            m_cardDeck.Insert(0, allCombineArr[i]);
        }
    }

    //컨비네한 리스트를 돌려줌
    public static List<int> arrayCombineIndex(List<int> _originalArr, List<int> _combineArr, int _index)
    {
        // Puts the whole _combineArr before the original element at _index, or appends it when
        // _index is at or past the end. For example, [a, b, c] with [x, y] at index 1 gives [a, x,
        // y, b, c], and at index 3 gives [a, b, c, x, y]. A negative index adds nothing.
        List<int> returnArr = new List<int>();

        for (int i = 0; i < _originalArr.Count; i++)
        {
            if (_index == i)
            {
                for (int k = 0; k < _combineArr.Count; k++)
                {
                    returnArr.Add(_combineArr[k]);
                }
            }
            returnArr.Add(_originalArr[i]);
        }

        if (_index >= _originalArr.Count)
        {
            returnArr.AddRange(_combineArr);
        }

        return returnArr;
    }

    //_startIndex 와 _lastIndex 사이의 랜덤한 값을 돌려줌
    public static int betweenRan(int _startIndex, int _lastIndex)
    {
        List<int> arr = new List<int>();
        int i;
        // Lists |_lastIndex - _startIndex| + 1 consecutive values counting up from _startIndex and
        // returns one of them at random, so betweenRan(3, 6) picks from 3, 4, 5 and 6.
        int arrCound = Mathf.Abs(_lastIndex - _startIndex) + 1;
        if (arrCound < 0) { arrCound = -arrCound; }

        int arrIndex = _startIndex;

        for (i = 0; i < arrCound; i++)
        {
            arr.Add(arrIndex);
            arrIndex++;
        }
        int randomNum = Random.Range(0, arrCound);

        return arr[randomNum];
    }

    //카드덱에 카드를 추가해줌
    public void pushCardDeck(int _num = -1, bool _isTop = false)
    {
        // Passing -1 asks for a random number from 1 to 13. With _isTop, the card goes at the end
        // that getCardNum reads and Game.removeCardDeck is called; otherwise it goes under the
        // deck at index 0.
        int cardNum = _num;
        if (cardNum == -1)
        {
            cardNum = Random.Range(0, 13) + 1;
        }

        if (_isTop)
        {
            m_cardDeck.Add(cardNum);
            Game.removeCardDeck();
        }
        else
        {
            m_cardDeck.Insert(0, cardNum);
        }
        Game.txtSetting();
    }

    //현재 점수 리턴
    public int getscore()
    {
        return m_score;
    }

    public int getcombo()
    {
        return m_combo;
    }

    #endregion Function
}
