/*
 * Pooled timer-card removal effect; PoolManager returns it again only while its flag is true.
 */
using UnityEngine;

public class TimerCardRemoveEffectObject: Ipool{

    public TimerCardRemoveEffectObject(){
        
    }
    
    public bool getUseAble()
    {
        return _isUseAble;
    }
    
    public void setUseAble(bool __isUseAble)
    {
        _isUseAble = __isUseAble;
    }
    
    public bool _isUseAble;
}
