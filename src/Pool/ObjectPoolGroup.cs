/*
 * Keeps reusable instances of a fixed set of prefabs for one GroupID. Each prefab gets an empty
 * child named after it that holds its idle instances. Spawn takes the first idle instance or
 * instantiates a new one tagged with a SpawnObject, and Despawn reads that tag to park the
 * instance back under the matching child and hide it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pool
{
    public class SpawnObject : MonoBehaviour
    {
        /// <summary>
        /// Set by Spawn so the manager and the group can route the instance back on Despawn.
        /// </summary>
        public GroupID id;
        public string prefabName;
    }

    public class ObjectPoolGroup : MonoBehaviour
    {
        public GroupID id;

        [SerializeField]
        private GameObject[] prefabs;

        private Dictionary<string, GameObject> prefabDict = new Dictionary<string, GameObject>();

        private void Awake()
        {
            foreach (GameObject prefab in prefabs)
            {
                // The prefab's name is both the dictionary key and the holder child's name, which
                // is how Spawn and Despawn find the holder.
                prefabDict[prefab.name] = prefab;
                GameObject go = new GameObject(prefab.name);
                go.transform.parent = transform;
            }
        }

        public Transform Spawn(SpawnParam param)
        {
            // A name with no holder child makes Spawn return null.
            Transform part = transform.Find(param.name);
            Transform ret;
            if (part)
            {
                if (part.childCount > 0)
                {
                    ret = part.GetChild(0);
                }
                else
                {
                    ret = GameObject.Instantiate(prefabDict[param.name]).transform;
                    var spawnObject = ret.gameObject.AddComponent<SpawnObject>();
                    spawnObject.id = param.id;
                    spawnObject.prefabName = param.name;
                }
                ret.parent = param.parent;
                return ret;
            }
            return null;
        }

        public void Despawn(Transform obj)
        {
            string name = obj.GetComponent<SpawnObject>().prefabName;
            obj.parent = transform.Find(name);
            obj.gameObject.SetActive(false);
        }
    }
}
