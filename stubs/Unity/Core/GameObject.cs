// Stands in for UnityEngine.GameObject: a named, tagged node of the scene that carries components
// and can be switched active/inactive (which runs the lifecycle messages of its behaviours).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool registered;
        private Transform transformValue;

        /// <summary>
        /// Any string is accepted here; Unity throws when tag is set to one not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    AddComponent(t);
                }
            }
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Every object gets a RectTransform here, whereas Unity gives a plain Transform to
            // objects made in code.
            transformValue = new RectTransform();
            transformValue.gameObjectValue = this;
            components.Add(transformValue);
            if (register)
            {
                PlayerLoop.Register(this);
            }
        }

        public Transform transform
        {
            get { return transformValue; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed)
                {
                    return false;
                }
                Transform t = transformValue;
                while (t != null)
                {
                    if (!t.gameObjectValue.activeSelfValue)
                    {
                        return false;
                    }
                    t = t.parentValue;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            PlayerLoop.ActiveChanged(this, was, now);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type a RequireComponent names is added; Unity also adds its
                // second and third types.
                Type req = ((RequireComponent)a).m_Type0;
                if (req != null && !typeof(Transform).IsAssignableFrom(req) && GetComponent(req) == null)
                {
                    AddComponent(req);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = this;
            components.Add(c);
            PlayerLoop.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return default(T);
            }
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transformValue.children)
            {
                T found = child.gameObjectValue.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        internal void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transformValue.children)
            {
                child.gameObjectValue.CollectInChildren(found, includeInactive);
            }
        }

        /// <summary>
        /// Inactive parents are searched too; Unity's overload without includeInactive returns only
        /// components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            Transform t = transformValue;
            while (t != null)
            {
                T found = t.gameObjectValue.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
                t = t.parentValue;
            }
            return default(T);
        }

        /// <summary>
        /// Inactive objects on the way up are included as well, unlike Unity's default for this
        /// overload.
        /// </summary>
        public T[] GetComponentsInParent<T>()
        {
            List<T> found = new List<T>();
            Transform t = transformValue;
            while (t != null)
            {
                found.AddRange(t.gameObjectValue.GetComponents<T>());
                t = t.parentValue;
            }
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in PlayerLoop.AllObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform t = go.transformValue;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.parentValue;
                    if (t == null || t.gameObjectValue.name != parts[i])
                    {
                        match = false;
                        break;
                    }
                }
                if (match && name.StartsWith("/") && t.parentValue != null)
                {
                    match = false;
                }
                if (match)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in PlayerLoop.AllObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
