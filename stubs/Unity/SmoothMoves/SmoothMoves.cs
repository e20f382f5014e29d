// Stand-in for SmoothMoves (the bone animation asset): BoneAnimation and its clip states and
// trigger events. Clips are art: a played clip is recorded and printed, and it is over at once
// (isPlaying is false). No user or collider trigger is ever raised by a clip; the delegates the
// game registers are only kept.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
    public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);
    public delegate void ColliderTriggerDelegate(ColliderTriggerEvent triggerEvent);

    public class AnimationStateSM
    {
        public string name;
        public float speed = 1f;
    }

    public class UserTriggerEvent
    {
        public string tag;
        public Transform spriteTransform;
    }

    public class ColliderTriggerEvent
    {
        public enum TRIGGER_TYPE { Enter, ENTER = Enter, triggerEnter = Enter }
        public string tag;
        public TRIGGER_TYPE triggerType;
    }

    public class BoneAnimation : MonoBehaviour
    {
        readonly Dictionary<string, AnimationStateSM> states = new Dictionary<string, AnimationStateSM>();
        UserTriggerDelegate userTriggers;
        ColliderTriggerDelegate colliderTriggers;

        public Color mMeshColor = Color.white;
        /// <summary>The clip last played ("" for the default clip).</summary>
        public string lastClip { get; private set; } = "";
        public bool isPlaying { get { return false; } }

        public AnimationStateSM this[string clipName]
        {
            get
            {
                if (!states.TryGetValue(clipName, out AnimationStateSM s)) states[clipName] = s = new AnimationStateSM { name = clipName };
                return s;
            }
        }

        public void Play() { Record("Play", ""); }
        public void Play(string clipName) { Record("Play", clipName); }
        public void CrossFade(string clipName) { Record("CrossFade", clipName); }

        public void RegisterUserTriggerDelegate(UserTriggerDelegate d) { userTriggers += d; }
        public void RegisterColliderTriggerDelegate(ColliderTriggerDelegate d) { colliderTriggers += d; }

        void Record(string how, string clipName)
        {
            lastClip = clipName ?? "";
            Debug.Log("[anim] " + (gameObject != null ? gameObject.name : "?") + " " + how + " " + lastClip);
        }
    }
}
