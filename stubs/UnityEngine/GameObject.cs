// Stand-in for UnityEngine.GameObject (plain replacement of the Unity engine, see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal int sceneHandle;
        private bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneHandle = Runtime.ActiveSceneHandle;
            bool rect = components.Contains(typeof(RectTransform));
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Runtime.Register(this);
            foreach (Type t in components)
            {
                if (t != typeof(Transform) && t != typeof(RectTransform))
                {
                    AddComponent(t);
                }
            }
        }

        public Transform transform { get; private set; }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf => active;

        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject gameObject => this;

        internal void SetScene(int handle)
        {
            sceneHandle = handle;
            foreach (Transform child in transform.children)
            {
                child.gameObject.SetScene(handle);
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (!was && now)
            {
                Runtime.Activate(this);
            }
            else if (was && !now)
            {
                Runtime.Deactivate(this);
            }
        }

        internal void SetActiveSilently(bool value)
        {
            active = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type r in new[] { req.m_Type0, req.m_Type1 })
                {
                    if (r != null && !r.IsAbstract && GetComponent(r) == null)
                    {
                        AddComponent(r);
                    }
                }
            }
            if (type == typeof(Transform))
            {
                return transform;
            }
            if (type == typeof(RectTransform))
            {
                return transform is RectTransform ? transform : ReplaceTransform();
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                Runtime.AwakeAndEnable(mb);
            }
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Runtime.Register(c);
        }

        private RectTransform ReplaceTransform()
        {
            RectTransform rt = new RectTransform();
            rt.gameObject = this;
            rt.CopyFrom(transform);
            components[0] = rt;
            transform = rt;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        private void CollectInChildren<T>(List<T> result, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            result.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.CollectInChildren(result, includeInactive);
            }
        }

        /// <summary>
        /// This stub also walks through inactive parents and returns their components, unlike
        /// Unity, whose version without an includeInactive argument returns components on active
        /// GameObjects only.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                {
                    if (!mb.destroyed && Runtime.Invoke(mb, methodName, value))
                    {
                        received = true;
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that was never defined just matches nothing and gives null here, unlike Unity,
            // which throws a UnityException for an undefined tag.
            return Runtime.AllObjects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.tag == tag);
        }

        public static GameObject Find(string name)
        {
            // Only the exact name is compared, so a name containing '/' is not followed as a path
            // through the hierarchy, as Unity does.
            return Runtime.AllObjects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
        }
    }
}
