/*
 * Hands out reusable objects from seven lazily created lists, one for each pooled type. Each
 * getter walks its list in order and returns the first object whose getUseAble() is true. When
 * none qualifies, it creates a new object, appends it, sets its flag to false and returns it. An
 * object is returned again only after some caller sets its flag back to true, so a true flag marks
 * an object as available and the lists only grow.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager
{
    public PoolManager()
    {
    }
    
    public CardObject getShufflecardFlipObj()
    {
        // The list is created on the first request, so a pool that is never asked for never
        // allocates.
        if(_cardList == null)
        {
            _cardList = new List<CardObject>();
        }
        
        // Linear scan from index 0, so the earliest-added available object wins; e.g. with flags
        // [false, true, true], the object at index 1 is returned.
        for(int i = 0; i < _cardList.Count; i++)
        {
            if(_cardList[i].getUseAble() == true)
            {
                return _cardList[i];
            }
        }
        
        CardObject cardObj = new CardObject();
        _cardList.Add(cardObj);
        // The false flag keeps the next call from returning this same object until it is set back
        // to true.
        cardObj.setUseAble(false);
        return cardObj;
    }
    
    
    /// <summary>
    /// Same lookup-or-create rule as getShufflecardFlipObj, applied to the card-back pool.
    /// </summary>
    public CardBackObject getCardbackObj()
    {
        if(_backcardList == null)
        {
            _backcardList = new List<CardBackObject>();
        }
        
        for(int i = 0; i < _backcardList.Count; i++)
        {
            if(_backcardList[i].getUseAble() == true)
            {
                return _backcardList[i];
            }
        }
        
        CardBackObject cardObj = new CardBackObject();
        _backcardList.Add(cardObj);
        cardObj.setUseAble(false);
        return cardObj;
    }
    
    public CardEffectObject getCardEffectObj()
    {
        if(_cardFinishEffectList == null)
        {
            _cardFinishEffectList = new List<CardEffectObject>();
        }
        
        for(int i = 0; i < _cardFinishEffectList.Count; i++)
        {
            if(_cardFinishEffectList[i].getUseAble() == true)
            {
                return _cardFinishEffectList[i];
            }
        }
        
        CardEffectObject cardObj = new CardEffectObject();
        _cardFinishEffectList.Add(cardObj);
        cardObj.setUseAble(false);
        return cardObj;
    }
    
    public JokerCardEffectObject getJokerCardEffectObj()
    {
        if(_jokerFinishEffectList == null)
        {
            _jokerFinishEffectList = new List<JokerCardEffectObject>();
        }
        
        for(int i = 0; i < _jokerFinishEffectList.Count; i++)
        {
            if(_jokerFinishEffectList[i].getUseAble() == true)
            {
                return _jokerFinishEffectList[i];
            }
        }
        
        JokerCardEffectObject cardObj = new JokerCardEffectObject();
        _jokerFinishEffectList.Add(cardObj);
        cardObj.setUseAble(false);
        return cardObj;
    }
    
    /// <summary>
    /// Same lookup-or-create rule, applied to the throw-object pool; ThrowObject and the effect
    /// pools behave identically.
    /// </summary>
    public ThrowObject getThrowObj()
    {
        if(_throwObjList == null)
        {
            _throwObjList = new List<ThrowObject>();
        }
        
        for(int i = 0; i < _throwObjList.Count; i++)
        {
            if(_throwObjList[i].getUseAble() == true)
            {
                return _throwObjList[i];
            }
        }
        
        ThrowObject cardObj = new ThrowObject();
        _throwObjList.Add(cardObj);
        cardObj.setUseAble(false);
        return cardObj;
    }
    
    public TimerCardRemoveEffectObject getTimerCardRemoveEffect()
    {
        if(_timerCardRemoveEffectList == null)
        {
            _timerCardRemoveEffectList = new List<TimerCardRemoveEffectObject>();
        }
        
        for(int i = 0; i < _timerCardRemoveEffectList.Count; i++)
        {
            if(_timerCardRemoveEffectList[i].getUseAble() == true)
            {
                return _timerCardRemoveEffectList[i];
            }
        }
        
        TimerCardRemoveEffectObject cardObj = new TimerCardRemoveEffectObject();
        _timerCardRemoveEffectList.Add(cardObj);
        cardObj.setUseAble(false);
        return cardObj;
    }
    
    public BombEffect getBombEffect()
    {
        if(_bombEffectList == null)
        {
            _bombEffectList = new List<BombEffect>();
        }
        
        for(int i = 0; i < _bombEffectList.Count; i++)
        {
            if(_bombEffectList[i].getUseAble() == true)
            {
                return _bombEffectList[i];
            }
        }
        
        BombEffect cardObj = new BombEffect();
        _bombEffectList.Add(cardObj);
        cardObj.setUseAble(false);
        return cardObj;
    }
    
    /// <summary>
    /// Pools are never shrunk; every created object stays in its list for the lifetime of this
    /// manager.
    /// </summary>
    private List< CardObject > _cardList;
    private List< CardBackObject > _backcardList;
    private List< CardEffectObject > _cardFinishEffectList;
    private List< JokerCardEffectObject > _jokerFinishEffectList;
    private List< ThrowObject > _throwObjList;
    private List< TimerCardRemoveEffectObject > _timerCardRemoveEffectList;
    private List< BombEffect > _bombEffectList;
}
