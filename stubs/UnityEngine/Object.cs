// Stand-in for Unity's object model (UnityEngine: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject), written for this project's player: destroyed objects compare equal to null, Destroy
// takes effect at the end of the frame, Instantiate clones a whole hierarchy, and MonoBehaviour messages
// (private ones too) are found by reflection and sent in Unity's order by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        [NonSerialized] internal readonly int m_id = ++s_nextId;
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] string m_name;

        public virtual string name { get => m_name; set => m_name = value; }
        public override int GetHashCode() => m_id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_destroyed;
        public override string ToString() => this ? name + " (" + GetType().FullName + ")" : "null";

        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b.m_destroyed;
            if (b is null) return a.m_destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o is not null && !o.m_destroyed;

        public static void Destroy(Object obj, float t = 0) { if (obj is not null) Engine.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of whatever hierarchy the target is in, while Unity applies
            // DontDestroyOnLoad only to root objects and warns when given a child.
            if (go != null) go.transform.root.gameObject.m_keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.s_objects)
                if (!go.m_destroyed && go.activeInHierarchy)
                    foreach (var c in go.m_components) if (c is T t) return t;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Cloner.Clone(original, parent, true, position, rotation);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal Transform m_transform;
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal bool m_keep;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(typeof(Transform), name) { }
        public GameObject(string name, params Type[] components) : this(typeof(Transform), name) { foreach (var t in components) AddComponent(t); }
        internal GameObject(Type transformType, string name)
        {
            this.name = name;
            m_transform = (Transform)Activator.CreateInstance(transformType, true);
            m_transform.m_go = this;
            m_components.Add(m_transform);
            Engine.s_objects.Add(this);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.m_go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (m_destroyed) return;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_transform is RectTransform)) m_transform.ReplaceWith(new RectTransform());
                // A request for a Transform gives back the existing one, while Unity refuses to
                // add a second Transform and returns null.
                return m_transform;
            }
            // Only the first two types of each RequireComponent are added, while Unity's attribute
            // can name a third.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_go = this;
            m_components.Add(c);
            c.OnAttach();
            if (c is MonoBehaviour mb) { Engine.s_behaviours.Add(mb); if (activeInHierarchy) Engine.Wake(mb); }
            return c;
        }

        public T GetComponent<T>() { foreach (var c in m_components) if (c is T t) return t; return default; }
        public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();
        public Component GetComponent(Type type) { foreach (var c in m_components) if (type.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string type) { foreach (var c in m_components) if (c.GetType().Name == type || c.GetType().FullName == type) return c; return null; }
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_transform.Walk(includeInactive).SelectMany(t => t.m_go.m_components).OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_transform.Walk(includeInactive).SelectMany(t => t.m_go.m_components).OfType<T>().ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = m_transform; t != null; t = t.m_parent)
                if (t.m_go.activeInHierarchy) foreach (var c in t.m_go.m_components) if (c is T r) return r;
            return default;
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only, while Unity's Find also takes a path with '/' to walk
            // down a hierarchy.
            foreach (var go in Engine.s_objects)
                if (!go.m_destroyed && go.activeInHierarchy && go.name == name) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_go;
        public GameObject gameObject => m_go;
        public Transform transform => m_go?.m_transform;
        public override string name { get => m_go?.name; set { if (m_go != null) m_go.name = value; } }
        internal virtual void OnAttach() { }
        internal virtual void OnDetach() { }
        public T GetComponent<T>() => m_go.GetComponent<T>();
        public T[] GetComponents<T>() => m_go.GetComponents<T>();
        public Component GetComponent(Type type) => m_go.GetComponent(type);
        public Component GetComponent(string type) => m_go.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && !m_destroyed && m_go != null && m_go.activeInHierarchy)
                {
                    if (value) Engine.Wake(mb); else Engine.Sleep(mb);
                }
            }
        }
        internal bool EnabledRaw { get => m_enabled; set => m_enabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_enabledCalled, m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_go == null || !m_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.s_coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_owner == this) routine.m_done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.s_coroutines) if (c.m_owner == this && c.m_root == routine) c.m_done = true; }
        public void StopAllCoroutines() { foreach (var c in Engine.s_coroutines) if (c.m_owner == this) c.m_done = true; }

        public void Invoke(string methodName, float time) => Engine.s_invokes.Add(new Engine.InvokeEntry(this, methodName, Engine.s_time + time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.s_invokes.Add(new Engine.InvokeEntry(this, methodName, Engine.s_time + time, repeatRate));
        public void CancelInvoke() { foreach (var i in Engine.s_invokes) if (i.owner == this) i.cancelled = true; }
        public void CancelInvoke(string methodName) { foreach (var i in Engine.s_invokes) if (i.owner == this && i.method == methodName) i.cancelled = true; }
        public bool IsInvoking(string methodName) => Engine.s_invokes.Exists(i => i.owner == this && !i.cancelled && i.method == methodName);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Engine.SendMessage(so, "Awake");
            Engine.SendMessage(so, "OnEnable");
            return so;
        }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        int m_resumeFrame;
        double m_resumeTime;
        Coroutine m_waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_root = routine; m_stack.Push(routine); }

        internal bool Due => !m_done && Time.frameCount >= m_resumeFrame && Engine.s_time >= m_resumeTime - 1e-6 && (m_waitFor == null || m_waitFor.m_done);

        // A coroutine waiting on this one resumes in the same frame, as in Unity.
        void Finish()
        {
            m_done = true;
            foreach (var c in Engine.s_coroutines.ToArray())
                if (c.m_waitFor == this && !c.m_done && !c.m_owner.m_destroyed && c.m_owner.m_go.activeInHierarchy) c.Step();
        }

        internal void Step()
        {
            m_waitFor = null;
            while (!m_done)
            {
                var top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); m_done = true; return; }
                if (m_done) return;
                if (!more)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { Finish(); return; }
                    continue;
                }
                var y = top.Current;
                m_resumeFrame = Time.frameCount + 1;
                m_resumeTime = 0;
                switch (y)
                {
                    case IEnumerator nested: m_stack.Push(nested); continue;
                    case WaitForSeconds w: m_resumeTime = Engine.s_time + w.m_Seconds; return;
                    case Coroutine c: m_waitFor = c; return;
                    // Every other yielded value resumes next frame. Unity instead resumes
                    // WaitForEndOfFrame at the end of the current frame and an AsyncOperation only
                    // once it has finished.
                    default: return;
                }
            }
        }
    }

    // Instantiate: copies a hierarchy, its components' fields (Unity's serialization rules for the game's
    // own fields), and points references to objects inside the original hierarchy at their clones.
    static class Cloner
    {
        public static T Clone<T>(T original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot) where T : Object
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)New(so.GetType());
                var m = new Dictionary<Object, Object> { [so] = copy };
                CopyFields(so, copy, m);
                copy.name = so.name + "(Clone)";
                Engine.SendMessage(copy, "Awake");
                Engine.SendMessage(copy, "OnEnable");
                return (T)(Object)copy;
            }
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo is null)
            {
                var o = (Object)New(original.GetType());
                CopyFields(original, o, new Dictionary<Object, Object>());
                o.name = original.name + "(Clone)";
                return (T)o;
            }
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(srcGo, map);
            var pairs = map.Where(kv => kv.Key is Component && !(kv.Key is Transform)).ToList();
            foreach (var kv in pairs) CopyFields(kv.Key, kv.Value, map);
            root.name = srcGo.name + "(Clone)";
            var rt = root.m_transform;
            var st = srcGo.m_transform;
            if (pos.HasValue)
            {
                rt.localPosition = pos.Value; rt.localRotation = rot.Value; rt.localScale = st.localScale;
                if (parent != null) rt.SetParentSilently(parent, true);
            }
            else if (parent == null) { rt.localPosition = st.position; rt.localRotation = st.rotation; }
            else
            {
                if (worldSpace) { rt.localPosition = st.position; rt.localRotation = st.rotation; rt.localScale = st.lossyScale; }
                rt.SetParentSilently(parent, worldSpace);
            }
            if (root.activeInHierarchy) Engine.Activate(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_transform.GetType(), src.name);
            go.m_activeSelf = src.m_activeSelf; go.layer = src.layer; go.tag = src.tag;
            map[src] = go;
            map[src.m_transform] = go.m_transform;
            go.m_transform.CopyLocal(src.m_transform);
            foreach (var c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_go = go;
                go.m_components.Add(n);
                if (c is Behaviour b) ((Behaviour)n).EnabledRaw = b.EnabledRaw;
                map[c] = n;
                n.OnAttach();
                if (n is MonoBehaviour mb) Engine.s_behaviours.Add(mb);
            }
            foreach (var child in src.m_transform.m_children)
                CloneTree(child.m_go, map).m_transform.SetParentSilently(go.m_transform, false);
            return go;
        }

        static readonly Assembly s_engine = typeof(Object).Assembly;
        static readonly HashSet<Type> s_bases = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        // Fields Unity would serialize: the game's public or [SerializeField] fields of serializable types;
        // for the engine's own types every field not marked [NonSerialized].
        internal static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && !s_bases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) continue;
                    if (t.Assembly == s_engine) yield return f;
                    else if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)) yield return f;
                }
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == s_engine) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.Assembly == typeof(object).Assembly) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, CloneValue(f.GetValue(src), f.DeclaringType.Assembly == s_engine ? null : f.FieldType, map, depth));
        }

        // declared: the game's field or element type, for Unity's rule that a serialized string, array,
        // list or serializable class is never null after a copy. Nesting stops at Unity's depth of 10.
        static object CloneValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null)
            {
                if (declared == null || depth >= 10) return null;
                if (declared == typeof(string)) return "";
                if (declared.IsArray) return Array.CreateInstance(declared.GetElementType(), 0);
                if (declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(declared);
                if (declared.IsClass && !typeof(Object).IsAssignableFrom(declared) && Serializable(declared)) v = New(declared);
                else return null;
            }
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var n) ? n : o;
                case string _: return v;
                case Delegate d: return Rebind(d, map);
                case Array a:
                    var et = a.GetType().GetElementType();
                    var arr = Array.CreateInstance(et, a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), declared == null ? null : et, map, depth + 1), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var lt = v.GetType().GetGenericArguments()[0];
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(CloneValue(e, declared == null ? null : lt, map, depth + 1));
                    return nl;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || (t.IsValueType && t.Assembly == s_engine)) return v;
            if (!Serializable(t) || depth >= 10) return v;
            object copy = New(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        // Listeners whose target lies inside the cloned hierarchy follow the clone, as Unity's persistent calls do.
        static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (var part in d.GetInvocationList())
            {
                var p = part;
                if (part.Target is Object o && map.TryGetValue(o, out var n)) p = Delegate.CreateDelegate(part.GetType(), n, part.Method);
                result = Delegate.Combine(result, p);
            }
            return result;
        }
    }
}
