/*
 * Prepares process-wide state when the first scene starts, then hands off to the main scene. Start
 * fills the five EncryptedPlayerPrefs key slots and RndKey on every run, and builds the two static
 * tutorial tables on GLOBAL_SM only while they are still null. COPPACheckComplete runs once the
 * age-policy result is known: it may switch analytics off, adds LoadingScene on top of the current
 * scene and calls c_FaceBook.InitSDK. goMain starts the StartLoad coroutine, which loads MainScene
 * asynchronously.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class scGoMainScene : MonoBehaviour {
    public scGoMainScene()
    {
    }

    // Use this for initialization
    void Start () {
        // The array is replaced on every Start, so keys from an earlier run of this scene are
        // discarded before the five slots are filled again.
        EncryptedPlayerPrefs.keys = new string[5];
        EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_1";
        EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_2";
        EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_3";
        EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_4";
        EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_5";
        
        // RndKey is reassigned from c_util.getRandomInt(80,300) each time Start runs, not only on
        // first launch.
        EncryptedPlayerPrefs.RndKey = c_util.getRandomInt(80,300);


        // GLOBAL_SM is reached through its type name, so these tables outlive scene changes; the
        // null guard builds them once, which also keeps Dictionary.Add from throwing
        // ArgumentException on the duplicate keys a second pass would add. Only tuto_level is
        // tested, so bShow_Tutorial is built and kept together with it.
        if(game.define.GLOBAL_SM.tuto_level == null){
            // Each of the 29 keys maps to an int that rises with the key, e.g. key 4 gives 5 and
            // key 621 gives 33; a key not listed is absent, so an indexer lookup for it throws
            // KeyNotFoundException.
            game.define.GLOBAL_SM.tuto_level = new Dictionary<int, int>();
            game.define.GLOBAL_SM.tuto_level.Add(1, 0);
            game.define.GLOBAL_SM.tuto_level.Add(4, 5);
            game.define.GLOBAL_SM.tuto_level.Add(5, 6);
            game.define.GLOBAL_SM.tuto_level.Add(6, 7);
            game.define.GLOBAL_SM.tuto_level.Add(8, 8);
            game.define.GLOBAL_SM.tuto_level.Add(11, 9);
            game.define.GLOBAL_SM.tuto_level.Add(13, 10);
            game.define.GLOBAL_SM.tuto_level.Add(16, 11);
            game.define.GLOBAL_SM.tuto_level.Add(21, 12);
            game.define.GLOBAL_SM.tuto_level.Add(24, 13);
            game.define.GLOBAL_SM.tuto_level.Add(27, 14);
            game.define.GLOBAL_SM.tuto_level.Add(41, 15);
            game.define.GLOBAL_SM.tuto_level.Add(61, 16);
            game.define.GLOBAL_SM.tuto_level.Add(81, 17);
            game.define.GLOBAL_SM.tuto_level.Add(101, 18);
            game.define.GLOBAL_SM.tuto_level.Add(121, 19);
            game.define.GLOBAL_SM.tuto_level.Add(141, 20);
            game.define.GLOBAL_SM.tuto_level.Add(161, 21);
            game.define.GLOBAL_SM.tuto_level.Add(181, 22);
            game.define.GLOBAL_SM.tuto_level.Add(201, 23);
            game.define.GLOBAL_SM.tuto_level.Add(221, 24);
            game.define.GLOBAL_SM.tuto_level.Add(241, 25);
            game.define.GLOBAL_SM.tuto_level.Add(261, 26);
            game.define.GLOBAL_SM.tuto_level.Add(281, 27);
            game.define.GLOBAL_SM.tuto_level.Add(401, 29);
            game.define.GLOBAL_SM.tuto_level.Add(461, 30);
            game.define.GLOBAL_SM.tuto_level.Add(531, 31);
            game.define.GLOBAL_SM.tuto_level.Add(581, 32);
            game.define.GLOBAL_SM.tuto_level.Add(621, 33);
            
            // Uses exactly the same 29 keys as tuto_level, each starting false; adding a key to
            // one table and not the other leaves them out of step.
            game.define.GLOBAL_SM.bShow_Tutorial = new Dictionary<int, bool>();
            game.define.GLOBAL_SM.bShow_Tutorial.Add(1, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(4, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(5, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(6, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(8, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(11, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(13, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(16, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(21, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(24, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(27, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(41, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(61, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(81, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(101, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(121, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(141, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(161, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(181, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(201, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(221, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(241, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(261, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(281, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(401, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(461, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(531, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(581, false);
            game.define.GLOBAL_SM.bShow_Tutorial.Add(621, false);
        }
    }

    /// <summary>
    /// The coroutine is hosted by this MonoBehaviour, so it stops if this object is destroyed or
    /// deactivated before the load completes.
    /// </summary>
    public void goMain(){
        StartCoroutine(StartLoad());
    }
    
    public IEnumerator StartLoad () {
        
        // The load starts before the wait, so the 3 seconds run alongside it; the coroutine then
        // waits on the AsyncOperation until it reports done.
        AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("MainScene");
        yield return new WaitForSeconds(3f);
        yield return async;
    }
    
    public void COPPACheckComplete()
    {
        // For the UNDER age type analytics is switched off before LoadingScene is added; other age
        // types leave the analytics setting as it was.
        if(QUAVERIA_UTIL.PolicyConnector.COPPA_AgeType.Equals(QUAVERIA_UTIL.PolicyConnector.COPPA_AGE_TYPE.UNDER)) {
            GoogleUniversalAnalytics.Instance.analyticsDisabled = true;
        }

        // Additive mode keeps this scene loaded underneath LoadingScene instead of replacing it.
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        c_FaceBook.InitSDK();
    }
}
