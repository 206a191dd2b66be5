// Stand-in for UnityEngine.Resources and ScriptableObject (Unity engine, not available here).
// Resources.Load reads the output folder's Resources/<path>.json (prefabs and ScriptableObjects,
// in the format described at the top of StandIn/Serializer.cs) and Resources/<path>.png (sprites
// and textures). Missing art and audio come back as blank placeholders; a missing prefab or data
// asset is null. Loaded assets are kept, so a second Load returns the same object.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type))
                return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
            if (type == typeof(Object))
                type = typeof(GameObject);
            if (s_Cache.TryGetValue((path, type), out Object cached))
                return cached;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            Object asset = null;
            if (type == typeof(GameObject))
            {
                if (File.Exists(file + ".json"))
                    asset = Serializer.LoadPrefab(file + ".json", name);
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (File.Exists(file + ".json"))
                    asset = Serializer.LoadAsset(file + ".json", type);
            }
            else if (type == typeof(Texture2D) || type == typeof(Sprite))
            {
                var tex = new Texture2D(16, 16);
                if (File.Exists(file + ".png"))
                    tex.LoadImage(File.ReadAllBytes(file + ".png"));
                tex.name = name;
                asset = type == typeof(Texture2D) ? tex : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
            else if (type == typeof(AudioClip))
            {
                asset = new AudioClip();
            }
            else if (type == typeof(Material))
            {
                asset = new Material();
            }
            if (asset != null)
            {
                asset.name = name;
                s_Cache[(path, type)] = asset;
            }
            return asset;
        }
    }
}
