/*
 * Pooled card back; PoolManager reuses it only while _isUseAble is true, and creates a new one
 * otherwise.
 */
using UnityEngine;

public class CardBackObject : Ipool
{
    public CardBackObject()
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
