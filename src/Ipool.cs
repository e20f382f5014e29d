/*
 * Base type for the pooled classes; its private methods aren't overridden by subclasses.
 */
using UnityEngine;

public class Ipool
{
    public Ipool()
    {
    }

    private bool getUseAble()
    {
        return false;
    }

    private void setUseAble(bool _isUseAble)
    {
    }
}
