// Stand-in for UnityEngine.Sprite, AudioClip and Resources (Unity engine assets): blank placeholders
// named after their path; nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite
            {
                texture = texture,
                pivot = pivot,
                name = texture == null ? "" : texture.name
            };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return Create(texture, rect, pivot);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // The only resources the scripts load are prefabs, so the placeholder is a blank object
        // outside the scene, named after the path (Instantiate copies it into the scene). Loading
        // the same path again gives the same asset.
        public static Object Load(string path)
        {
            return Load(path, typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            lock (loaded)
            {
                if (loaded.TryGetValue(key, out Object asset) && asset != null)
                {
                    return asset;
                }
                asset = Blank(path, systemTypeInstance);
                loaded[key] = asset;
                return asset;
            }
        }

        private static Object Blank(string path, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                return new GameObject(path, false);
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D(2, 2) { name = path };
            }
            if (type == typeof(Sprite))
            {
                Texture2D texture = new Texture2D(2, 2) { name = path };
                return Sprite.Create(texture, new Rect(0f, 0f, 2f, 2f), Vector2.zero);
            }
            if (type == typeof(AudioClip))
            {
                return new AudioClip { name = path };
            }
            return null;
        }
    }
}
