/*
 * A component that stores an integer callback parameter, set through init.
 */
using UnityEngine;

public class SpecialCardEffect : MonoBehaviour
{
    public int _callbackParam;
    
    public SpecialCardEffect()
    {
        
    }
    
    public void init(int __callbackParam)
    {
        _callbackParam = __callbackParam;
    }
}
