/*
 * Pooled joker finish effect; PoolManager reuses it only while its public flag is true.
 */
using UnityEngine;

public class JokerCardEffectObject: Ipool{
    
    public JokerCardEffectObject(){
        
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
