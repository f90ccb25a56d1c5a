// Stands in for what a Unity scene load does to the scripts' serialized fields: every null component or
// GameObject reference is filled (a script component the start put into the scene, else a blank child object
// carrying that component); null serialized lists, arrays and strings come out empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SceneLoader
    {
        private const int MaxCreated = 20000;
        private static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        public static void FillReferences(GameObject[] sceneObjects)
        {
            List<Component> placed = new List<Component>();
            foreach (GameObject go in sceneObjects)
            {
                foreach (Component c in go.components)
                {
                    if (!(c is Transform))
                    {
                        placed.Add(c);
                    }
                }
            }
            Queue<Component> work = new Queue<Component>();
            foreach (Component c in placed)
            {
                work.Enqueue(c);
            }
            int created = 0;
            while (work.Count > 0)
            {
                Component comp = work.Dequeue();
                if (comp.GetType().Assembly == EngineAssembly)
                {
                    continue;
                }
                for (Type t = comp.GetType(); t != null && t.Assembly != EngineAssembly; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!ObjectCopier.IsSerialized(f))
                        {
                            continue;
                        }
                        object value = f.GetValue(comp);
                        Type ft = f.FieldType;
                        // Unity leaves a null or destroyed Object reference as it is after a load.
                        // This stub replaces it with a found or newly made object, but only while
                        // fewer than MaxCreated objects have been made. It stays null past that
                        // cap, or when Fill finds nothing.
                        if (typeof(Object).IsAssignableFrom(ft))
                        {
                            if (!((Object)value is null) && !((Object)value).destroyed)
                            {
                                continue;
                            }
                            if (created >= MaxCreated)
                            {
                                continue;
                            }
                            Object fill = Fill(comp, f, placed, work, ref created);
                            if (!(fill is null))
                            {
                                f.SetValue(comp, fill);
                            }
                        }
                        else if (value == null)
                        {
                            if (ft == typeof(string))
                            {
                                f.SetValue(comp, "");
                            }
                            else if (ft.IsArray)
                            {
                                f.SetValue(comp, Array.CreateInstance(ft.GetElementType(), 0));
                            }
                            else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                            {
                                f.SetValue(comp, Activator.CreateInstance(ft));
                            }
                            else if (ft.IsClass && ft.GetConstructor(Type.EmptyTypes) != null)
                            {
                                f.SetValue(comp, Activator.CreateInstance(ft));
                            }
                        }
                    }
                }
            }
        }

        private static Object Fill(Component owner, FieldInfo f, List<Component> placed, Queue<Component> work, ref int created)
        {
            Type ft = f.FieldType;
            if (ft == typeof(GameObject))
            {
                created++;
                return NewChild(owner, f.Name);
            }
            if (!typeof(Component).IsAssignableFrom(ft))
            {
                // An asset (sprite, clip, texture, ...): a blank placeholder named after the field.
                if (ft == typeof(Texture2D))
                {
                    return new Texture2D(2, 2) { name = f.Name };
                }
                if (ft.IsAbstract || ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    return null;
                }
                Object asset = (Object)Activator.CreateInstance(ft, true);
                asset.name = f.Name;
                return asset;
            }
            if (typeof(Transform).IsAssignableFrom(ft))
            {
                created++;
                return NewChild(owner, f.Name).transform;
            }
            // Unity never puts one scene component into another script's empty field. Here the
            // first placed script component of a fitting type is reused, in scene order.
            foreach (Component c in placed)
            {
                if (ft.IsInstanceOfType(c) && !c.destroyed && c.GetType().Assembly != EngineAssembly)
                {
                    return c;
                }
            }
            Type concrete = Concrete(ft);
            if (concrete == null)
            {
                return null;
            }
            // A chain of blank children that comes back to a type already above it reuses that one.
            for (Transform t = owner.transform; t != null; t = t.parentValue)
            {
                Component above = t.gameObjectValue.GetComponent(concrete);
                if (above != null)
                {
                    return above;
                }
            }
            created++;
            GameObject child = NewChild(owner, f.Name);
            if (typeof(UnityEngine.UI.Selectable).IsAssignableFrom(concrete))
            {
                UnityEngine.UI.Image image = child.AddComponent<UnityEngine.UI.Image>();
                UnityEngine.UI.Selectable s = (UnityEngine.UI.Selectable)child.AddComponent(concrete);
                s.targetGraphic = image;
                return s;
            }
            Component added = child.AddComponent(concrete);
            work.Enqueue(added);
            return added;
        }

        private static Type Concrete(Type t)
        {
            if (!t.IsAbstract && !t.IsInterface)
            {
                return t;
            }
            if (t == typeof(UnityEngine.UI.Graphic))
            {
                return typeof(UnityEngine.UI.Image);
            }
            if (t == typeof(UnityEngine.UI.Selectable))
            {
                return typeof(UnityEngine.UI.Button);
            }
            return null;
        }

        private static GameObject NewChild(Component owner, string fieldName)
        {
            GameObject child = new GameObject(fieldName);
            child.transform.SetParent(owner.transform, false);
            return child;
        }
    }
}
