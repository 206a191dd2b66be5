/*
 * Routes spawn and despawn requests to the ObjectPoolGroup children of one shared manager. The
 * manager is created on first access from the Resources prefab ObjectPoolManager and kept across
 * scene loads. A SpawnParam names the group, the prefab and the new parent; objects spawned
 * without a parent go under a TempPool root.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pool
{
    public class SpawnParam
    {
        public GroupID id;
        public Transform parent;
        public string name;
    }

    public class TempPoolRoot : MonoBehaviour
    {

    }

    public class ObjectPoolManager : MonoBehaviour
    {
        public static ObjectPoolManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    var go = GameObject.Instantiate(Resources.Load<GameObject>("ObjectPoolManager"));
                    _Instance = go.GetComponent<ObjectPoolManager>();
                    GameObject.DontDestroyOnLoad(go);
                }
                return _Instance;
            }
        }
        public static Transform TempPool
        {
            get
            {
                // Searches the loaded scenes on every access and creates a fresh root when none
                // exists.
                var pool = GameObject.FindObjectOfType<TempPoolRoot>();
                if (pool == null)
                {
                    pool = new GameObject("TempPool").AddComponent<TempPoolRoot>();
                }
                return pool.transform;
            }
        }

        private static ObjectPoolManager _Instance;
        private Dictionary<GroupID, ObjectPoolGroup> poolDict = new Dictionary<GroupID, ObjectPoolGroup>();

        private void Awake()
        {
            var pools = GetComponentsInChildren<ObjectPoolGroup>();
            foreach(var pool in pools)
            {
                // Add throws if two child groups share an id.
                poolDict.Add(pool.id, pool);
            }
        }

        public void Load()
        {

        }

        public Transform Spawn(SpawnParam param)
        {
            if (param.parent == null)
            {
                // Writes into the caller's SpawnParam, so a reused SpawnParam keeps TempPool as
                // its parent afterwards.
                param.parent = TempPool;
            }
            return poolDict[param.id].Spawn(param);
        }

        public void Despawn(Transform obj)
        {
            // Only instances created by a group's Spawn carry the SpawnObject that holds the group
            // id.
            var so = obj.GetComponent<SpawnObject>();
            poolDict[so.id].Despawn(obj);
        }
    }
}
