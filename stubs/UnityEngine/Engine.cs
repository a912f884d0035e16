// Stand-in for UnityEngine (see README.md): the scene, the script lifecycle (Awake, OnEnable,
// Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, called by reflection on the scripts'
// parameterless methods) and deferred destruction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Engine
    {
        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void AddRoot(GameObject go) { if (!s_roots.Contains(go)) s_roots.Add(go); }

        internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }

        internal static int RootIndex(GameObject go) { return s_roots.IndexOf(go); }

        internal static GameObject[] Roots() { return s_roots.ToArray(); }

        /// <summary>Every object of the scene, depth first in sibling order.</summary>
        internal static List<GameObject> AllSceneObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in s_roots.ToArray())
            {
                AddTree(root, all);
            }
            return all;
        }

        static void AddTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                AddTree(child.gameObject, all);
            }
        }

        /// <summary>
        /// Brings the behaviours of go and its children in line with their active state: Awake the
        /// first time an object is active in the scene, then OnEnable; OnDisable when it stops.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            if (go.m_destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is Behaviour b && !b.m_destroyed && b.m_gameObject == go)
                {
                    if (active && !b.m_awoken)
                    {
                        b.m_awoken = true;
                        Call(b, "Awake");
                    }
                    bool on = active && b.enabled && !b.m_destroyed;
                    if (on != b.m_onEnabled)
                    {
                        b.m_onEnabled = on;
                        Call(b, on ? "OnEnable" : "OnDisable");
                    }
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void Call(Behaviour b, string method)
        {
            Type t = b.GetType();
            MethodInfo m;
            lock (s_methods)
            {
                if (!s_methods.TryGetValue((t, method), out m))
                {
                    for (Type k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                    {
                        m = k.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    }
                    s_methods[(t, method)] = m;
                }
            }
            if (m == null)
            {
                return;
            }
            try
            {
                // An IEnumerator Start is only invoked, so its iterator body never runs, whereas
                // Unity would run it as a coroutine.
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                DestroyTree(go);
                if (go.transform.m_parent != null)
                {
                    go.transform.m_parent.m_children.Remove(go.transform);
                }
                s_roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.m_gameObject.m_components.Remove(c);
                if (c is Behaviour b)
                {
                    Finish(b);
                }
                c.m_destroyed = true;
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is Behaviour b)
                {
                    Finish(b);
                }
                c.m_destroyed = true;
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            go.m_destroyed = true;
        }

        static void Finish(Behaviour b)
        {
            if (b.m_onEnabled)
            {
                b.m_onEnabled = false;
                Call(b, "OnDisable");
            }
            if (b.m_awoken)
            {
                Call(b, "OnDestroy");
            }
        }

        /// <summary>One frame: Start where due, Update, LateUpdate, OnGUI, then the destroys that are due.</summary>
        internal static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            List<Behaviour> live = new List<Behaviour>();
            foreach (GameObject go in AllSceneObjects())
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c is Behaviour b)
                    {
                        live.Add(b);
                    }
                }
            }
            // No FixedUpdate or coroutine step runs here, unlike Unity, and OnGUI runs once a
            // frame, where Unity calls it once per GUI event, often several times a frame.
            foreach (string message in new[] { "Start", "Update", "LateUpdate", "OnGUI" })
            {
                foreach (Behaviour b in live)
                {
                    if (!b.m_destroyed && b.m_onEnabled && (message != "Start" || !b.m_started))
                    {
                        b.m_started |= message == "Start";
                        if (message == "Start" || b.m_started)
                        {
                            Call(b, message);
                        }
                    }
                }
            }
            foreach (KeyValuePair<Object, float> due in s_pendingDestroy.ToArray())
            {
                if (due.Value <= Time.time)
                {
                    s_pendingDestroy.Remove(due);
                    if (due.Key)
                    {
                        DestroyNow(due.Key);
                    }
                }
            }
            Input.EndFrame();
        }
    }

    /// <summary>
    /// NOT Unity: the one entry the host program uses to drive the engine stand-in. It runs a frame
    /// and sets the input state that Input answers from during the next frame.
    /// </summary>
    public static class EngineHost
    {
        public static void RunFrame(float deltaTime) { Engine.RunFrame(deltaTime); }

        public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }

        public static void SetAxis(string axisName, float value) { Input.SetAxis(axisName, value); }
    }
}
