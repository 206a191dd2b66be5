/*
 * Maps resource ids to Resources paths for ResourceLoader: sprites, materials and prefabs. The
 * asset stores id/path lists, since Unity does not serialize dictionaries; each map is built from
 * its list on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Res
{
    public class ResConfig : ScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public string id;
            public string path;
        }

        [SerializeField] private Entry[] textures;
        [SerializeField] private Entry[] materials;
        [SerializeField] private Entry[] prefabs;

        private Dictionary<string, string> textureMap, matMap, prefabMap;

        public Dictionary<string, string> TextureMap => textureMap ??= ToMap(textures);
        public Dictionary<string, string> MatMap => matMap ??= ToMap(materials);
        public Dictionary<string, string> PrefabMap => prefabMap ??= ToMap(prefabs);

        private static Dictionary<string, string> ToMap(Entry[] entries)
        {
            var map = new Dictionary<string, string>();
            foreach (var entry in entries)
            {
                map[entry.id] = entry.path;
            }
            return map;
        }
    }
}
