/*
 * Pooled card-finish effect; PoolManager returns it again only while its flag is true.
 */
using UnityEngine;

public class CardEffectObject : Ipool
{
    public CardEffectObject()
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
