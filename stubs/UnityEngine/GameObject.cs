// Part of the stand-in for the Unity engine: GameObject (active state, components, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        // Scene of a root object (null: in no scene, e.g. a prefab or a root made outside a scene build).
        internal SceneData scene;
        // A prefab (Engine.Prefab): never active in hierarchy, so it gets no messages and no Find sees it.
        internal bool prefab;
        RectTransform rectTransform;

        public GameObject(string name) : this(name, null, true)
        {
        }

        internal GameObject(string name, Transform parent, bool activeSelf)
        {
            this.name = name;
            active = activeSelf;
            // Every object gets a RectTransform here, while Unity gives a plain Transform to
            // objects that are not made as UI.
            rectTransform = new RectTransform();
            Attach(rectTransform);
            Engine.Register(this);
            if ((object)parent != null)
            {
                rectTransform.Attach(parent);
            }
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.Attached(c);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return rectTransform; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && ((object)rectTransform.parentTransform == null ? !prefab : rectTransform.parentTransform.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            active = value;
            Engine.ActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(Transform).IsAssignableFrom(typeof(T)))
            {
                return (T)(Component)rectTransform;
            }
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            Engine.Created(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            foreach (Transform child in go.rectTransform.children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        // Active objects only; "a/b/c" starts at any active object named "a" ("/a/b" at a root one).
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy || (fromRoot && (object)go.transform.parent != null))
                {
                    continue;
                }
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && (object)t != null; i++)
                {
                    t = t.FindChild(parts[i]);
                }
                if ((object)t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
