// Stand-in for HOTween (Holoville's tween engine asset): a small working tween engine. Tweens
// and sequences step once a frame on Engine.Tweens by Time.deltaTime. A Tweener sets fields or
// properties of its target by name (float, int, Vector2, Vector3, Color, Quaternion; a Vector3
// given to a Quaternion member is Euler angles), with delay, ease, loops (-1 = infinite) and
// OnStepComplete/OnComplete callbacks (with or without parms) fired once its time has run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }
}

namespace Holoville.HOTween
{
    /// <summary>
    /// Only five of HOTween's ease types exist in this stub, and only Restart of its loop types.
    /// </summary>
    public enum EaseType { Linear, EaseOutQuad, EaseInOutQuad, EaseInOutQuart, EaseInBack }
    public enum LoopType { Restart }

    /// <summary>
    /// Carries only the parms given with the callback, while HOTween's TweenEvent also reports the
    /// tween that fired it.
    /// </summary>
    public class TweenEvent
    {
        public object[] parms { get; private set; }
        internal TweenEvent(object[] parms) { this.parms = parms; }
    }

    /// <summary>A callback with or without parms, as given to OnComplete/OnStepComplete.</summary>
    internal sealed class Callback
    {
        internal TweenDelegate.TweenCallback plain;
        internal TweenDelegate.TweenCallbackWParms withParms;
        internal object[] parms;
        internal void Fire()
        {
            try
            {
                if (plain != null) plain();
                else if (withParms != null) withParms(new TweenEvent(parms));
            }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>What TweenParms and SequenceParms share.</summary>
    public abstract class ABTweenParms<T> where T : ABTweenParms<T>
    {
        internal int loops = 1;
        internal float delay;
        internal LoopType loopType = LoopType.Restart;
        internal Callback onComplete, onStepComplete;

        public T Loops(int loops) { return Loops(loops, LoopType.Restart); }
        /// <summary>
        /// The loop type is stored but never read. Every loop restarts from the start values, so
        /// HOTween's yoyo and incremental loops cannot be had here.
        /// </summary>
        public T Loops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return (T)this; }
        public T OnComplete(TweenDelegate.TweenCallback callback) { onComplete = new Callback { plain = callback }; return (T)this; }
        public T OnComplete(TweenDelegate.TweenCallbackWParms callback, params object[] parms) { onComplete = new Callback { withParms = callback, parms = parms }; return (T)this; }
        public T OnStepComplete(TweenDelegate.TweenCallback callback) { onStepComplete = new Callback { plain = callback }; return (T)this; }

        internal void CopyTo(Sequenceable s)
        {
            s.loops = loops == 0 ? 1 : loops; s.delay = delay; s.onComplete = onComplete; s.onStepComplete = onStepComplete;
        }
    }

    public class TweenParms : ABTweenParms<TweenParms>
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal readonly List<bool> relative = new List<bool>();
        internal EaseType ease = EaseType.EaseOutQuad;

        public TweenParms Prop(string propName, object endValue) { return Prop(propName, endValue, false); }
        public TweenParms Prop(string propName, object endValue, bool isRelative)
        {
            props.Add(new KeyValuePair<string, object>(propName, endValue));
            relative.Add(isRelative);
            return this;
        }
        public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
        public TweenParms Delay(float delay) { this.delay = delay; return this; }
    }

    public class SequenceParms : ABTweenParms<SequenceParms> { }

    /// <summary>A Tweener or a Sequence: something with a time line, loops and callbacks.</summary>
    public abstract class Sequenceable
    {
        internal int loops = 1;
        internal float delay;
        internal Callback onComplete, onStepComplete;
        internal float elapsed;
        internal bool completed, killed;
        int stepsDone;

        internal abstract float LoopDuration { get; }
        /// <summary>Delay plus every loop (one loop when infinite, as inside a sequence).</summary>
        internal float FullDuration { get { return delay + LoopDuration * Math.Max(1, loops); } }

        internal abstract void Apply(float loopTime, int loop);
        internal abstract bool TargetGone { get; }
        internal virtual void Rewind() { elapsed = 0; stepsDone = 0; completed = false; }

        /// <summary>Moves the time line to <paramref name="time"/> (since start, delay included) and fires what was passed.</summary>
        internal void GoTo(float time)
        {
            if (completed || killed) return;
            if (TargetGone) { killed = true; return; }
            elapsed = time;
            if (time < delay) return;
            float local = time - delay, dur = LoopDuration;
            int done = dur <= 0f ? int.MaxValue : (int)Math.Min(int.MaxValue, Math.Floor(local / dur + 1e-5));
            bool finished = loops >= 0 && done >= loops;
            if (finished) done = loops;
            for (; stepsDone < done && !killed; stepsDone++)
            {
                Apply(dur, stepsDone);
                if (loops < 0 || stepsDone + 1 < loops) Apply(0f, stepsDone + 1);
                onStepComplete?.Fire();
                if (loops < 0 && dur <= 0f) break;
            }
            if (finished)
            {
                completed = true;
                onComplete?.Fire();
            }
            else if (!killed) Apply(local - done * dur, done);
        }
    }

    public class Tweener : Sequenceable
    {
        readonly object target;
        readonly float duration;
        readonly EaseType ease;
        readonly List<Prop> props = new List<Prop>();
        bool started;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            ease = parms.ease;
            parms.CopyTo(this);
            for (int i = 0; i < parms.props.Count; i++)
            {
                Prop p = Prop.Make(target, parms.props[i].Key, parms.props[i].Value, parms.relative[i]);
                if (p != null) props.Add(p);
            }
        }

        internal override float LoopDuration { get { return duration; } }
        internal override bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

        internal override void Apply(float loopTime, int loop)
        {
            if (!started)
            {
                started = true;
                foreach (Prop p in props) p.Start();
            }
            float t = duration <= 0f ? 1f : Eases.Ease(ease, Mathf.Clamp01(loopTime / duration));
            foreach (Prop p in props) p.Set(t);
        }
    }

    public class Sequence : Sequenceable
    {
        readonly List<KeyValuePair<float, Sequenceable>> items = new List<KeyValuePair<float, Sequenceable>>();
        float length;
        int loopShown;

        public Sequence(SequenceParms parms) { parms.CopyTo(this); }

        /// <summary>Adds a tween (or sequence) after what is already there; it no longer runs on its own.</summary>
        public void Append(Sequenceable item)
        {
            if (item == null) return;
            HOTween.Remove(item);
            items.Add(new KeyValuePair<float, Sequenceable>(length, item));
            length += item.FullDuration;
        }

        /// <summary>Starts the sequence (a new one waits for this call).</summary>
        public void Play() { HOTween.Add(this); }

        internal override float LoopDuration { get { return length; } }
        internal override bool TargetGone { get { return items.Count > 0 && items.All(kv => kv.Value.killed || kv.Value.TargetGone); } }

        internal override void Apply(float loopTime, int loop)
        {
            if (loop != loopShown)
            {
                loopShown = loop;
                foreach (KeyValuePair<float, Sequenceable> kv in items) kv.Value.Rewind();
            }
            foreach (KeyValuePair<float, Sequenceable> kv in items)
                if (loopTime >= kv.Key) kv.Value.GoTo(loopTime - kv.Key);
        }
        internal override void Rewind()
        {
            base.Rewind();
            loopShown = 0;
            foreach (KeyValuePair<float, Sequenceable> kv in items) kv.Value.Rewind();
        }
    }

    public class HOTween : MonoBehaviour
    {
        static readonly List<Sequenceable> running = new List<Sequenceable>();

        static HOTween() { Engine.Tweens += Step; }

        /// <summary>
        /// All three options are ignored and nothing is created. Tweens are stepped from
        /// Engine.Tweens, which is hooked in when the class is first touched, whereas HOTween's
        /// Init sets up the component that drives its tweens.
        /// </summary>
        public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowEditorPrefs) { }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener t = new Tweener(target, duration, parms);
            Add(t);
            return t;
        }
        public static Tweener To(object target, float duration, string propName, object endValue)
        {
            return To(target, duration, new TweenParms().Prop(propName, endValue));
        }

        internal static void Add(Sequenceable s) { if (!running.Contains(s)) running.Add(s); }
        internal static void Remove(Sequenceable s) { running.Remove(s); }

        static void Step()
        {
            foreach (Sequenceable s in running.ToArray())
            {
                s.GoTo(s.elapsed + Time.deltaTime);
                if (s.completed || s.killed) running.Remove(s);
            }
        }
    }

    /// <summary>One field or property of the target, tweened between two values.</summary>
    internal sealed class Prop
    {
        Func<object> get;
        Action<object> set;
        Type type;
        object value;
        bool relative;
        float[] from, to;
        Quaternion qFrom, qTo;
        bool slerp;

        internal static Prop Make(object target, string name, object value, bool relative)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            Type tt = target?.GetType();
            PropertyInfo pi = tt?.GetProperty(name, flags);
            FieldInfo fi = pi == null ? tt?.GetField(name, flags) : null;
            if ((pi == null || !pi.CanWrite || !pi.CanRead) && fi == null)
            {
                Debug.LogWarning("HOTween: " + tt?.Name + " has no property or field '" + name + "'; the tween only runs its time");
                return null;
            }
            Prop p = new Prop { value = value, relative = relative };
            if (pi != null) { p.type = pi.PropertyType; p.get = () => pi.GetValue(target); p.set = v => pi.SetValue(target, v); }
            else { p.type = fi.FieldType; p.get = () => fi.GetValue(target); p.set = v => fi.SetValue(target, v); }
            // Only these numeric, vector, colour and rotation types are tweened in this stub. A
            // member of any other type, such as a string or a Rect that HOTween tweens through its
            // plugins, is skipped with a warning.
            if (!new[] { typeof(float), typeof(int), typeof(double), typeof(Vector2), typeof(Vector3), typeof(Color), typeof(Quaternion) }.Contains(p.type))
            {
                Debug.LogWarning("HOTween: cannot tween '" + name + "' of type " + p.type.Name);
                return null;
            }
            return p;
        }

        internal void Start()
        {
            object start = get();
            if (type == typeof(Quaternion))
            {
                Quaternion q = (Quaternion)start;
                if (value is Quaternion qv)
                {
                    slerp = true;
                    qFrom = q;
                    qTo = relative ? q * qv : qv;
                    return;
                }
                from = ToFloats(typeof(Vector3), q.eulerAngles);
                float[] e = ToFloats(typeof(Vector3), value);
                to = new float[3];
                for (int i = 0; i < 3; i++)
                {
                    to[i] = relative ? from[i] + e[i] : e[i];
                    if (!relative) { while (to[i] - from[i] > 180f) to[i] -= 360f; while (from[i] - to[i] > 180f) to[i] += 360f; }
                }
                return;
            }
            from = ToFloats(type, start);
            to = ToFloats(type, value);
            if (to == null) { Debug.LogWarning("HOTween: value " + value + " does not fit " + type.Name); to = (float[])from.Clone(); }
            if (relative) for (int i = 0; i < to.Length; i++) to[i] += from[i];
        }

        internal void Set(float t)
        {
            if (slerp) { set(Slerp(qFrom, qTo, t)); return; }
            float[] v = new float[from.Length];
            for (int i = 0; i < v.Length; i++) v[i] = from[i] + (to[i] - from[i]) * t;
            if (type == typeof(Quaternion)) set(Quaternion.Euler(v[0], v[1], v[2]));
            else set(FromFloats(type, v));
        }

        static float[] ToFloats(Type type, object v)
        {
            if (v == null) return null;
            if (type == typeof(float) || type == typeof(int) || type == typeof(double))
                return v is IConvertible ? new[] { Convert.ToSingle(v) } : null;
            if (type == typeof(Vector3))
            {
                if (v is Vector3 a) return new[] { a.x, a.y, a.z };
                if (v is Vector2 b) return new[] { b.x, b.y, 0f };
                return null;
            }
            if (type == typeof(Vector2))
            {
                if (v is Vector2 a) return new[] { a.x, a.y };
                if (v is Vector3 b) return new[] { b.x, b.y };
                return null;
            }
            if (type == typeof(Color)) return v is Color c ? new[] { c.r, c.g, c.b, c.a } : null;
            if (type == typeof(Quaternion)) return v is Quaternion || v is Vector3 ? new float[4] : null;
            return null;
        }

        static object FromFloats(Type type, float[] v)
        {
            if (type == typeof(float)) return v[0];
            if (type == typeof(int)) return (int)Math.Round(v[0]);
            if (type == typeof(double)) return (double)v[0];
            if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
            if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
            return new Color(v[0], v[1], v[2], v[3]);
        }

        static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            double wa = 1 - t, wb = t;
            if (dot < 0.9995)
            {
                double th = Math.Acos(dot), s = Math.Sin(th);
                wa = Math.Sin((1 - t) * th) / s;
                wb = Math.Sin(t * th) / s;
            }
            Quaternion r = new Quaternion((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y), (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w));
            double n = Math.Sqrt(r.x * r.x + r.y * r.y + r.z * r.z + r.w * r.w);
            return new Quaternion((float)(r.x / n), (float)(r.y / n), (float)(r.z / n), (float)(r.w / n));
        }
    }

    internal static class Eases
    {
        internal static float Ease(EaseType e, float t)
        {
            switch (e)
            {
                case EaseType.Linear: return t;
                case EaseType.EaseInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case EaseType.EaseInOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (float)Math.Pow(1 - t, 4);
                case EaseType.EaseInBack: { const float s = 1.70158f; return t * t * ((s + 1) * t - s); }
                default: return 1 - (1 - t) * (1 - t); // EaseOutQuad, the default
            }
        }
    }
}
