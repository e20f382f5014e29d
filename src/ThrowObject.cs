/*
 * Pooled throw object; PoolManager hands it out again only while _isUseAble is true.
 */
using UnityEngine;

public class ThrowObject: Ipool{

    public ThrowObject(){
        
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
