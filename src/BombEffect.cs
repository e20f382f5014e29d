/*
 * Pooled bomb effect; PoolManager hands it out again only while its public flag is true.
 */
using UnityEngine;

public class BombEffect: Ipool{

    public BombEffect(){
        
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
