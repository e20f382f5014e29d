/*
 * Only the first object whose Start sees bSnd_load unset survives later scene loads.
 */
using UnityEngine;

public class c_dontdestroy : MonoBehaviour
{
    private void Start()
    {
        if (!game.define.GLOBAL_SM.bSnd_load)
        {
            game.define.GLOBAL_SM.bSnd_load = true;
            DontDestroyOnLoad(gameObject);
        }
    }
}
