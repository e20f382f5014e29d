/*
 * Pooled card object; PoolManager hands it out again only while _isUseAble is true.
 */
using UnityEngine;

public class CardObject: Ipool
{
    public CardObject()
    {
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
