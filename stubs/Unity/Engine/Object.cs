// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): the members the game's scripts call, driven by Engine's
// frame loop. Scene and prefab content is art: a name nothing created is answered by a blank object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objName;
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }

        // As in Unity, a component made with `new` (on no GameObject) compares equal to null.
        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed || (o is Component c && c.gameObject == null); }
        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!Dead(obj)) Engine.QueueDestroy(obj, t); }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!Dead(obj)) obj.DestroyNow(); }
        internal virtual void DestroyNow() { destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static Object Instantiate(Object original) { return Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a Component comes back as the same
            // instance, where Unity's Instantiate makes a copy.
            if (go == null) return original;
            GameObject copy = go.CloneTree(null);
            copy.name = go.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (copy.prefab) Engine.PrefabShownAt = ++Engine.Seq;
            copy.AwakeTree();
            if (original is Component c) return copy.GetComponent(c.GetType());
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => type.IsInstanceOfType(c)).Cast<Object>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, blank, prefab, self = true;
        internal int hiddenAt;     // Engine.Seq when last hidden
        Transform tf;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] types) : this(name, true) { foreach (Type t in types) AddComponent(t); }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            tf = new Transform();
            tf.Attach(this);
            components.Add(tf);
            if (register) Engine.Register(this);
        }

        public Transform transform { get { return tf; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return self && !destroyed && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            self = value;
            if (!value) hiddenAt = ++Engine.Seq;
            // DoAwake runs once per behaviour, so only the first activation sends OnEnable and
            // deactivation sends no OnDisable; Unity sends both each time.
            if (!was && activeInHierarchy) AwakeTree();
            // Unity stops the coroutines of an object that goes inactive.
            if (was && !activeInHierarchy)
                foreach (MonoBehaviour mb in Walk(true).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray()) mb.StopAllCoroutines();
        }

        internal void AwakeTree()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) mb.DoAwake();
            foreach (Transform child in tf.children.ToArray()) child.gameObject.AwakeTree();
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.DoAwake();
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // A blank object stands for scene or prefab art that is absent: it answers the engine's
        // and the third-party widgets' types by adding one.
        static bool IsWidget(Type t) { return t.Assembly == typeof(GameObject).Assembly && !t.IsAbstract && t != typeof(Transform); }

        public Component GetComponent(Type type)
        {
            Component c = components.FirstOrDefault(x => !x.destroyed && type.IsInstanceOfType(x));
            // Unity returns null when nothing matches.
            if (c == null && blank && IsWidget(type)) c = AddComponent(type);
            return c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return components.FirstOrDefault(x => x.GetType().Name == type); }
        public T[] GetComponents<T>() { return components.Where(x => !x.destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T found = Walk(includeInactive).SelectMany(g => g.components).Where(x => !x.destroyed).OfType<T>().FirstOrDefault();
            if (found == null && blank && IsWidget(typeof(T))) found = (T)(object)AddComponent(typeof(T));
            return found;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Walk(includeInactive).SelectMany(g => g.components).Where(x => !x.destroyed).OfType<T>().ToArray();
        }
        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched too; Unity's GetComponentInParent skips inactive
            // objects by default.
            for (Transform t = tf; t != null; t = t.parent)
            {
                T c = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default(T);
        }

        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in tf.children.ToArray())
                foreach (GameObject g in child.gameObject.Walk(includeInactive)) yield return g;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            // Delivered even on an inactive object; Unity sends no messages to inactive objects.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) received |= mb.Invoke(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so a broadcast that nothing receives logs nothing;
            // Unity logs an error under RequireReceiver.
            foreach (GameObject g in Walk(false).ToArray()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public bool CompareTag(string t) { return tag == t; }

        public static GameObject Find(string name)
        {
            // Where Unity returns null, FindPath may build blank objects along the path instead.
            GameObject found = Engine.FindPath(name, true);
            return found;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// An undefined tag gives null here, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.Live.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

        internal GameObject CloneTree(Transform parent)
        {
            GameObject copy = new GameObject(name, false);
            copy.tag = tag; copy.layer = layer; copy.self = self; copy.blank = blank; copy.prefab = prefab && parent == null;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = tf.localPosition;
            copy.transform.localRotation = tf.localRotation;
            copy.transform.localScale = tf.localScale;
            foreach (Component c in components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = c.CloneFor(copy);
                copy.components.Add(cc);
            }
            Engine.Register(copy);
            foreach (Transform child in tf.children.ToArray()) child.gameObject.CloneTree(copy.transform);
            return copy;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            base.DestroyNow();
            foreach (Transform child in tf.children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray()) c.DestroyNow();
            tf.SetParent(null, false);
            Engine.Unregister(this);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        GameObject owner;
        internal void Attach(GameObject go) { owner = go; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object value = null) { owner.BroadcastMessage(methodName, value); }
        public bool CompareTag(string t) { return owner.tag == t; }

        internal virtual Component CloneFor(GameObject go)
        {
            // A shallow copy: lists and other reference fields are shared with the original, and
            // references into the prefab still point at the original objects; Unity copies
            // serialized values and remaps those references to the clone.
            Component copy = (Component)MemberwiseClone();
            copy.Attach(go);
            return copy;
        }
        internal override void DestroyNow()
        {
            base.DestroyNow();
            if (owner != null && !(this is Transform)) owner.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so switching it sends no OnEnable or OnDisable, unlike Unity's property.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waitingOn;
        internal float until;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public bool useGUILayout { get; set; }

        internal void DoAwake()
        {
            if (awoken) return;
            awoken = true;
            Engine.Call(this, "Awake");
            Engine.Call(this, "OnEnable");
        }

        internal bool Invoke(string method, object arg)
        {
            MethodInfo m = Engine.FindMethod(GetType(), method);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try { object r = m.Invoke(this, args); if (r is IEnumerator e) StartCoroutine(e); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even on an inactive object; Unity logs an error and starts nothing there.
            Coroutine c = new Coroutine { owner = this };
            c.stack.Push(routine);
            routines.Add(c);
            Engine.Advance(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return StartCoroutine((IEnumerator)m.Invoke(this, args));
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.done = true; routines.Remove(routine); } }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in routines.Where(c => c.stack.Contains(routine)).ToArray()) StopCoroutine(c);
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in routines.Where(c => c.stack.Count > 0 && c.stack.Last().GetType().Name.Contains("<" + methodName + ">")).ToArray()) StopCoroutine(c);
        }
        public void StopAllCoroutines() { foreach (Coroutine c in routines.ToArray()) StopCoroutine(c); }

        public void Invoke(string methodName, float time) { StartCoroutine(Later(methodName, time, -1f)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { StartCoroutine(Later(methodName, time, repeatRate)); }
        /// <summary>
        /// Invoke and InvokeRepeating run as coroutines here, so this stops all coroutines and
        /// StopAllCoroutines cancels pending invokes; in Unity the two are separate.
        /// </summary>
        public void CancelInvoke() { StopAllCoroutines(); }
        IEnumerator Later(string methodName, float time, float repeat)
        {
            yield return new WaitForSeconds(time);
            do
            {
                Invoke(methodName, null);
                if (repeat >= 0f) yield return new WaitForSeconds(repeat);
            } while (repeat >= 0f);
        }

        public static void print(object message) { Debug.Log(message); }

        internal override Component CloneFor(GameObject go)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CloneFor(go);
            copy.awoken = copy.started = false;
            typeof(MonoBehaviour).GetField("routines", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(copy, new List<Coroutine>());
            return copy;
        }
        internal override void DestroyNow()
        {
            if (destroyed) return;
            StopAllCoroutines();
            // No OnDisable is sent before OnDestroy, unlike Unity for an enabled behaviour on an
            // active object.
            if (awoken) Engine.Call(this, "OnDestroy");
            base.DestroyNow();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTf;
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTf; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            if (parentTf != null) parentTf.children.Remove(this);
            parentTf = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        public Transform root { get { Transform t = this; while (t.parentTf != null) t = t.parentTf; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null); }

        public Vector3 lossyScale
        {
            get { return parentTf == null ? localScale : Vector3.Scale(parentTf.lossyScale, localScale); }
        }
        public Vector3 position
        {
            get { return parentTf == null ? localPosition : parentTf.TransformPoint(localPosition); }
            set { localPosition = parentTf == null ? value : parentTf.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTf == null ? localRotation : parentTf.rotation * localRotation; }
            set { localRotation = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 q = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
        }
        /// <summary>
        /// Adds to localPosition unrotated; Unity's Translate moves along the object's own axes by
        /// default, so the two differ once it is rotated.
        /// </summary>
        public void Translate(Vector3 v) { localPosition += v; }
        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
        public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        // A child that nothing created stands for art of the scene: a blank one is made.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (next == null)
                {
                    GameObject blank = Engine.CreateBlank(part);
                    blank.transform.SetParent(t, false);
                    next = blank.transform;
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentTf) if (t == p) return true; return false; }

        /// <summary>
        /// Destroying a Transform destroys its GameObject; Unity refuses and logs an error.
        /// </summary>
        internal override void DestroyNow() { if (!gameObject.destroyed) gameObject.DestroyNow(); else base.DestroyNow(); }
    }
}
