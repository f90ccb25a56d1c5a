// Stands in for Unity's Instantiate: a deep copy of the object tree and its components, serialized
// fields copied, references inside the copied tree pointed at the copies, serialized lists copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCopier
    {
        private static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        public static Object Instantiate(Object original, Transform parent, bool setWorld, Vector3 position, Quaternion rotation)
        {
            if (original is null || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObjectValue;
            if (srcRoot == null)
            {
                Object copy = original.CloneShallow();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            List<GameObject> created = new List<GameObject>();
            GameObject root = CloneTree(srcRoot, map, pairs, created);
            root.name = srcRoot.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, map);
            }

            Transform rt = root.transform;
            if (parent != null)
            {
                rt.parentValue = parent;
                parent.children.Add(rt);
            }
            if (setWorld)
            {
                rt.position = position;
                rt.rotation = rotation;
            }
            else if (parent == null)
            {
                rt.localPosition = srcRoot.transform.position;
                rt.localRotation = srcRoot.transform.rotation;
            }

            foreach (GameObject go in created)
            {
                PlayerLoop.Register(go);
            }
            if (!PlayerLoop.InScene && root.activeInHierarchy)
            {
                PlayerLoop.RunScript(() => PlayerLoop.Activate(root));
            }
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs, List<GameObject> created)
        {
            GameObject dst = new GameObject(src.name, false);
            created.Add(dst);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.activeSelfValue = src.activeSelfValue;
            map[src] = dst;
            Transform st = src.transform;
            Transform dt = dst.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            if (st is RectTransform sr && dt is RectTransform dr)
            {
                dr.sizeDelta = sr.sizeDelta;
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectValue = dst;
                dst.components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CloneTree(child.gameObjectValue, map, pairs, created);
                childCopy.transform.parentValue = dt;
                dt.children.Add(childCopy.transform);
            }
            return dst;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
            {
                return false;
            }
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // Jagged arrays pass this check through the recursion, unlike Unity, which does
                // not serialize arrays of arrays or any other nested container.
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                // A list of lists or a list of arrays passes here too, though Unity serializes no
                // nested container.
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            if (t.IsValueType)
            {
                return t.Assembly == EngineAssembly || t.IsSerializable;
            }
            return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>));
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == EngineAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly)
                    {
                        continue;
                    }
                    if (!engineType && !IsSerialized(f))
                    {
                        continue;
                    }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
            }
        }

        private static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null)
            {
                return null;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType)
            {
                return v;
            }
            if (v is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            // A UnityEvent field gets a newly constructed event rather than a copy, unlike Unity,
            // which copies the event's serialized persistent listeners into the clone.
            if (v is UnityEngine.Events.UnityEventBase)
            {
                return Activator.CreateInstance(t, true);
            }
            if (t.IsSerializable && t.Assembly != EngineAssembly && depth < 8 && !(v is Delegate) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(t, true);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsSerialized(f))
                        {
                            f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
                        }
                    }
                }
                return copy;
            }
            return v;
        }
    }
}
