// The plain stand-in's world: every object, the frame step that calls the scripts' messages by name
// (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy) and runs coroutines, deferred destruction
// and scene loading. Not part of Unity's API: the host (example/, tests/) calls Engine.Step and Engine.Reset.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal const int DontDestroyScene = -1;
        internal static int ActiveSceneHandle;
        internal static readonly List<GameObject> AllObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly HashSet<Object> pendingDestroy = new HashSet<Object>();
        private static readonly List<KeyValuePair<Object, float>> delayedDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Register(GameObject go)
        {
            AllObjects.Add(go);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Behaviours.Add(mb);
            }
            if (c is Collider col)
            {
                Physics.colliders.Add(col);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            MethodInfo m = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
            }
            methods[(type, name)] = m;
            return m;
        }

        // Calls a message by name as the engine does; false when the behaviour has no such method.
        internal static bool Invoke(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                return false;
            }
            try
            {
                // The return value is dropped, so a message written as an IEnumerator never runs
                // its body here, whereas Unity runs an IEnumerator Start as a coroutine.
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Invoke(mb, "Awake", null);
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Invoke(mb, "OnEnable", null);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Collider c in go.components.OfType<Collider>())
            {
                c.lastCenter = null;
            }
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (!mb.destroyed)
                {
                    AwakeAndEnable(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (go.activeInHierarchy && child.gameObject.activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                mb.StopAllCoroutines();
                if (mb.awoken && mb.enabled && !mb.destroyed)
                {
                    Invoke(mb, "OnDisable", null);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f)
            {
                delayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            }
            else
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                foreach (Transform child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToList())
                {
                    DestroyComponent(c, false);
                }
                go.transform.DetachFromParent();
                go.destroyed = true;
                AllObjects.Remove(go);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                if (comp is MonoBehaviour mb && mb.awoken && mb.enabled && comp.gameObject.activeInHierarchy)
                {
                    Invoke(mb, "OnDisable", null);
                }
                DestroyComponent(comp, true);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c, bool remove)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.awoken)
                {
                    Invoke(mb, "OnDestroy", null);
                }
                Behaviours.Remove(mb);
            }
            if (c is Collider col)
            {
                Physics.colliders.Remove(col);
            }
            c.destroyed = true;
            if (remove)
            {
                c.gameObject.components.Remove(c);
            }
        }

        internal static void FlushDestroy()
        {
            foreach (KeyValuePair<Object, float> d in delayedDestroy.Where(d => d.Value <= Time.time).ToList())
            {
                delayedDestroy.Remove(d);
                pendingDestroy.Add(d.Key);
            }
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy.First();
                pendingDestroy.Remove(o);
                DestroyNow(o);
            }
        }

        /// <summary>
        /// Of Unity's per-frame messages only Start, Update and OnGUI are sent, so LateUpdate and
        /// FixedUpdate are never called. OnGUI runs once per frame here, where Unity calls it for
        /// each GUI event, at least layout and repaint.
        /// </summary>
        internal static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Physics.Simulate(Time.deltaTime);
            List<MonoBehaviour> snapshot = Behaviours.ToList();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Invoke(mb, "Start", null);
                }
            }
            foreach (MonoBehaviour mb in snapshot)
            {
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    Invoke(mb, "Update", null);
                }
            }
            foreach (Coroutine c in Coroutines.ToList())
            {
                if (!c.finished && c.Ready())
                {
                    c.Advance();
                }
            }
            Coroutines.RemoveAll(c => c.finished);
            foreach (MonoBehaviour mb in Behaviours.ToList())
            {
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    Invoke(mb, "OnGUI", null);
                }
            }
            SceneManagement.SceneManager.ProcessLoads();
            FlushDestroy();
            Input.EndFrame();
        }

        internal static void Reset()
        {
            foreach (GameObject go in AllObjects.Where(g => g.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            AllObjects.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            pendingDestroy.Clear();
            delayedDestroy.Clear();
            Physics.colliders.Clear();
            ActiveSceneHandle = 0;
        }
    }

    // The host's side of the stand-in: one frame step with a given delta time, and a reset between tests.
    public static class Engine
    {
        public static void Step(float deltaTime)
        {
            Runtime.Frame(deltaTime);
        }

        public static void Reset()
        {
            Runtime.Reset();
            SceneManagement.SceneManager.ResetScenes();
            Time.ResetTime();
            Input.ResetInput();
            Application.ResetApplication();
        }
    }
}
