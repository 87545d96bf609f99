// Stand-in for Unity's player loop (UnityEngine: Time and the order of MonoBehaviour messages), written for
// this project's player: the host API (Engine) runs fixed 1/60 s frames, sends Awake/OnEnable/Start/Update/
// LateUpdate/OnDisable/OnDestroy, steps coroutines, Invoke, 2D physics, deferred Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static bool quitRequested;

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, double due)> s_destroys = new List<(Object, double)>();
        internal static double s_time, s_unscaledTime;
        internal static bool s_inFrame, s_quitSent;

        internal sealed class InvokeEntry
        {
            public readonly MonoBehaviour owner; public readonly string method; public double due; public readonly float rate; public bool cancelled;
            public InvokeEntry(MonoBehaviour o, string m, double d, float r) { owner = o; method = m; due = d; rate = r; }
        }

        public static IEnumerable<GameObject> AllGameObjects => s_objects.Where(o => !o.m_destroyed).ToList();

        public static void Frame()
        {
            s_inFrame = true;
            try
            {
                Time.frameCount++;
                // Each frame lasts a fixed 1/60 s of game time scaled by timeScale, so deltaTime
                // never changes with real elapsed time, unlike Unity, which measures how long the
                // frame actually took.
                Time.deltaTime = FrameTime * Time.timeScale;
                s_time += Time.deltaTime;
                s_unscaledTime += FrameTime;
                Input.BeginFrame();
                RunStarts();
                foreach (var mb in s_behaviours.ToArray()) if (mb.m_started && mb.m_enabledCalled && !mb.m_destroyed) Send(mb, "Update");
                foreach (var c in s_coroutines.ToArray())
                {
                    if (c.m_done) continue;
                    if (c.m_owner.m_destroyed || !c.m_owner.m_go.activeInHierarchy) { c.m_done = true; continue; }
                    if (c.Due) c.Step();
                }
                s_coroutines.RemoveAll(c => c.m_done);
                RunInvokes();
                // 2D physics steps once per frame here, after Update and coroutines, and no
                // FixedUpdate message is ever sent. Unity instead runs FixedUpdate and the physics
                // step before Update, zero or more times per frame.
                Physics2D.Step(Time.deltaTime);
                foreach (var mb in s_behaviours.ToArray()) if (mb.m_started && mb.m_enabledCalled && !mb.m_destroyed) Send(mb, "LateUpdate");
                RunDestroys();
                Input.EndFrame();
            }
            finally { s_inFrame = false; }
            SceneManager.RunPendingLoad();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !quitRequested; i++) Frame();
        }

        public static void Reset()
        {
            foreach (var go in s_objects.ToArray()) if (!go.m_destroyed && go.m_transform.m_parent == null) DestroyNow(go);
            foreach (var go in s_objects.ToArray()) if (!go.m_destroyed) DestroyNow(go);
            s_objects.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroys.Clear();
            Physics2D.Clear();
            SceneManager.ClearPending();
            s_time = s_unscaledTime = 0;
            Time.frameCount = 0; Time.deltaTime = 0; Time.timeScale = 1;
            Input.ClearTouch(); Input.ClearKeys();
            quitRequested = false; s_quitSent = false;
        }

        public static void SendApplicationPause(bool paused)
        {
            if (paused) PlayerPrefs.Save();
            foreach (var mb in s_behaviours.ToArray()) if (!mb.m_destroyed && mb.m_go.activeInHierarchy) Send(mb, "OnApplicationPause", paused);
        }

        internal static void SendApplicationQuit()
        {
            quitRequested = true;
            if (s_quitSent) return;
            s_quitSent = true;
            foreach (var mb in s_behaviours.ToArray()) if (!mb.m_destroyed && mb.m_go.activeInHierarchy) Send(mb, "OnApplicationQuit");
        }

        static void RunStarts()
        {
            foreach (var mb in s_behaviours.ToArray())
                if (!mb.m_started && mb.m_enabledCalled && !mb.m_destroyed)
                {
                    mb.m_started = true;
                    if (Send(mb, "Start") is IEnumerator e && mb.m_go.activeInHierarchy) mb.StartCoroutine(e);
                }
        }

        static void RunInvokes()
        {
            foreach (var inv in s_invokes.ToArray())
            {
                if (inv.cancelled || inv.due > s_time + 1e-6) continue;
                if (inv.owner.m_destroyed) { inv.cancelled = true; continue; }
                if (inv.rate > 0) inv.due += inv.rate; else inv.cancelled = true;
                Send(inv.owner, inv.method);
            }
            s_invokes.RemoveAll(i => i.cancelled);
        }

        // --- activation and messages ---

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
            {
                if (!go.activeInHierarchy || go.m_destroyed) return;
                if (c is MonoBehaviour mb && !mb.m_destroyed) Wake(mb);
            }
            foreach (var child in go.m_transform.m_children.ToArray())
                if (child.m_go.m_activeSelf && go.activeInHierarchy) Activate(child.m_go);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) { StopCoroutines(mb); Sleep(mb); }
            foreach (var child in go.m_transform.m_children.ToArray())
                if (child.m_go.m_activeSelf) Deactivate(child.m_go);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_awoken) { mb.m_awoken = true; Send(mb, "Awake"); }
            if (mb.EnabledRaw && !mb.m_enabledCalled && !mb.m_destroyed && mb.m_go.activeInHierarchy)
            {
                mb.m_enabledCalled = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour mb)
        {
            if (!mb.m_enabledCalled) return;
            mb.m_enabledCalled = false;
            Send(mb, "OnDisable");
        }

        static void StopCoroutines(MonoBehaviour mb) { foreach (var c in s_coroutines) if (c.m_owner == mb) c.m_done = true; }

        static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();

        // The most derived method of that name taking the message's argument, or (as Unity allows) none.
        static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            if (s_methods.TryGetValue((type, name, withArg), out var m)) return m;
            MethodInfo none = null;
            for (var t = type; t != null && m == null && none == null; t = t.BaseType)
                foreach (var cand in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (cand.Name != name || cand.IsGenericMethodDefinition) continue;
                    int n = cand.GetParameters().Length;
                    if (n == 0) none = cand;
                    else if (n == 1 && withArg) m = cand;
                }
            return s_methods[(type, name, withArg)] = m ?? none;
        }

        internal static object Send(object target, string name, object arg = null)
        {
            var m = FindMethod(target.GetType(), name, arg != null);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }
        internal static void SendMessage(object target, string name) => Send(target, name);

        // --- destruction ---

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj.m_destroyed) return;
            s_destroys.Add((obj, s_time + delay));
        }

        static void RunDestroys()
        {
            for (int guard = 0; guard < 8; guard++)
            {
                var due = s_destroys.Where(d => d.due <= s_time + 1e-6).ToList();
                if (due.Count == 0) return;
                s_destroys.RemoveAll(d => d.due <= s_time + 1e-6);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    var all = go.m_transform.Walk(true).ToList();
                    if (go.activeInHierarchy) Deactivate(go);
                    foreach (var t in all)
                        foreach (var c in t.m_go.m_components.ToArray())
                            if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) Send(mb, "OnDestroy");
                    go.m_transform.m_parent?.m_children.Remove(go.m_transform);
                    go.m_transform.m_parent = null;
                    foreach (var t in all)
                    {
                        foreach (var c in t.m_go.m_components) { if (!c.m_destroyed) { c.m_destroyed = true; c.OnDetach(); } }
                        t.m_go.m_destroyed = true;
                        s_objects.Remove(t.m_go);
                    }
                    s_behaviours.RemoveAll(b => b.m_destroyed);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour m)
                    {
                        StopCoroutines(m);
                        if (c.m_go.activeInHierarchy) Sleep(m);
                        if (m.m_awoken) Send(m, "OnDestroy");
                        s_behaviours.Remove(m);
                    }
                    c.m_destroyed = true;
                    c.OnDetach();
                    c.m_go.m_components.Remove(c);
                    break;
                default:
                    obj.m_destroyed = true;
                    if (obj is ScriptableObject) { Send(obj, "OnDisable"); Send(obj, "OnDestroy"); }
                    break;
            }
        }

        // Scene unload: every root object not kept with DontDestroyOnLoad.
        internal static void DestroyScene()
        {
            foreach (var go in s_objects.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_keep) DestroyNow(go);
            s_destroys.RemoveAll(d => d.obj.m_destroyed);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.s_time;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }
}
