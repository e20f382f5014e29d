// Stand-in for SmoothMoves (the bone animation asset): BoneAnimation and its clip states and
// trigger events. Clips are art: a played clip is recorded and printed, and it is over at once
// (isPlaying is false). On the next frame the clip raises, to the user-trigger delegates, the tags
// its keyframes carry (ClipTriggers: derived from the handlers the game registers on each clip;
// a clip not listed raises none). Collider triggers are never raised.
using System.Collections.Generic;
using System.Text.RegularExpressions;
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

        /// <summary>Clip name (a '*' is any text) and the user-trigger tags it raises, in order. Only
        /// tags whose handlers do something beyond freezing the clip are listed.</summary>
        static readonly string[][] ClipTriggers =
        {
            new[] { "knight_lock_*_in", "lock_end" },              // LockCard / CardData.LiveUserTrigger1
            new[] { "knight_l*_out", "open_end" },
            new[] { "obstacle_lock2*_in", "double_lock_end" },
            new[] { "obstacle_lock2*_out", "double_open_end" },
            new[] { "obstacle_count_in", "turn_in_end" },           // TurnCard
            new[] { "obstacle_count_out", "turn_out_end" },
            new[] { "obstacle1_*_shield_out", "shield_end" },       // MummyCard.LiveUserTrigger3
            new[] { "obstacle1_*knight", "knight_end" },            // InvertCard.LiveUserTriggerInvert
            new[] { "e_bomm", "bomm_end" },                         // BombCard
            new[] { "knife_*", "knife_end" },                       // KnifeCard
            new[] { "hat_appear", "hat_appear_end" },               // HatEffectController
            new[] { "hat_disappear", "hat_disappear_end" },
            new[] { "e_item_joker", "item_joker_end" },             // ItemApplyEffect
            new[] { "e_hamer", "item_end" }, new[] { "e_magicstick", "item_end" }, new[] { "e_magnetic", "item_end" }, // ItemUseEffect
            new[] { "e_last_firework_*", "firework_end" },          // MessageWindow
            new[] { "patrick_skin", "patrick_skin_end" },           // NextCard
            new[] { "e_fnish_*joker", "finish_joker_end" },         // RemainJokerEffect
            new[] { "e_card_finish", "finish_end" },                // RemainShuffleEffect
            new[] { "combo_light_ani", "combo_count", "combo_count_end" }, // ComboTextSystem
            new[] { "combo_good", "text_end" }, new[] { "combo_great", "text_end" }, new[] { "combo_wonderful", "text_end" },
            new[] { "combo_marvelous", "text_end" }, new[] { "combo_unbelievable", "text_end" },
        };

        readonly List<string> pending = new List<string>();

        void Record(string how, string clipName)
        {
            lastClip = clipName ?? "";
            Debug.Log("[anim] " + (gameObject != null ? gameObject.name : "?") + " " + how + " " + lastClip);
            pending.Clear();
            foreach (string[] c in ClipTriggers)
                if (Regex.IsMatch(lastClip, "^" + Regex.Escape(c[0]).Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase))
                {
                    for (int i = 1; i < c.Length; i++) pending.Add(c[i]);
                    break;
                }
        }

        // The clip has run: its tags go to the delegates, each with the sprite that carries it (a
        // sprite sits under its bones, three levels below the animation).
        void Update()
        {
            if (pending.Count == 0) return;
            string[] tags = pending.ToArray();
            pending.Clear();
            foreach (string tag in tags)
                if (userTriggers != null && this != null) userTriggers(new UserTriggerEvent { tag = tag, spriteTransform = transform.Find("root/bone/sprite") });
        }
    }
}
