/*
 * Loads sprites, materials and prefabs by ID from the Resources paths listed in a ResConfig asset.
 * It also fetches remote images through two caches: the in-memory resCache and PNG files under
 * persistentDataPath/ResCache, both keyed by the URL's file name. A sprite request checks memory,
 * then disk, then starts at most one download per key. Download progress lives in reqStates, and
 * every caller for that key waits on the same entry. Downloads and waits run as coroutines on this
 * component; the methods returning IEnumerator must be driven by the caller, for example with
 * StartCoroutine or yield return.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Server;

namespace Res
{
    public class ResourceLoader : MonoBehaviour
    {
        [System.Serializable]
        public class PrefabPack
        {
            public PrefabID id;
            public GameObject prefab;
        }

        /// <summary>
        /// Created on first access from the Resources prefab named ResourceLoader and kept across
        /// scene loads; later accesses return the same component.
        /// </summary>
        public static ResourceLoader Instance
        {
            get
            {
                if (_Instance == null)
                {
                    var go = GameObject.Instantiate(Resources.Load<GameObject>("ResourceLoader"));
                    _Instance = go.GetComponent<ResourceLoader>();
                    GameObject.DontDestroyOnLoad(go);
                }
                return _Instance;
            }
        }
        public ResConfig Config
        {
            get
            {
                if (_config == null)
                {
                    _config = Resources.Load<ResConfig>("ResConfig");
                }
                return _config;
            }
        }

        private static ResourceLoader _Instance;
        private ResConfig _config;

        /// <summary>
        /// Sprites by file-name key, filled from disk or by downloads and never emptied; the
        /// persistent and temporary request paths both read and write it.
        /// </summary>
        private Dictionary<string, Sprite> resCache = new Dictionary<string, Sprite>();
        /// <summary>
        /// Download state per key: 0 while running, 1 after success, 2 after failure. Entries are
        /// never removed, so each key is downloaded at most once for the loader's lifetime.
        /// </summary>
        private Dictionary<string, int> reqStates = new Dictionary<string, int>();

        public Material grayMat;

        [SerializeField]
        private PrefabPack[] prefabs;

        /// <summary>
        /// 读取精灵图
        /// </summary>
        /// <param name="name">ID</param>
        public Sprite LoadSprite(string name)
        {
            // An ID missing from the map returns null without calling Resources.Load; the material
            // and prefab loaders below follow the same rule.
            if (Config.TextureMap.ContainsKey(name))
            {
                return Resources.Load<Sprite>(Config.TextureMap[name]);
            }
            return null;
        }

        /// <summary>
        /// 读取材质
        /// </summary>
        /// <param name="name">ID</param>
        public Material LoadMaterial(string name)
        {
            if (Config.MatMap.ContainsKey(name))
            {
                return Resources.Load<Material>(Config.MatMap[name]);
            }
            return null;
        }

        /// <summary>
        /// 读取预制体
        /// </summary>
        /// <param name="name">ID</param>
        public GameObject LoadPrefab(string name)
        {
            if (Config.PrefabMap.ContainsKey(name))
            {
                return Resources.Load<GameObject>(Config.PrefabMap[name]);
            }
            return null;
        }

        /// <summary>
        /// 根据ID获得预制体
        /// </summary>
        public GameObject GetPrefab(PrefabID id)
        {
            // Returns the prefab of the first pack whose id matches, or null when none does.
            return System.Array.Find(prefabs, pack => pack.id == id)?.prefab;
        }

        /// <summary>
        /// 预下载精灵图（阻塞）
        /// </summary>
        /// <param name="urls">URL列表</param>
        /// <param name="callback">回调函数（返回包括缓存的结果列表）</param>
        public IEnumerator PreloadSpritesSync(string[] urls, System.Action<Dictionary<string, Sprite>> callback = null)
        {
            // Keyed by the full URL, so two URLs with the same file name get separate entries
            // holding the same sprite; a repeated URL keeps its first result and a failed download
            // adds nothing.
            Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
            foreach (string url in urls)
            {
                // Yielding the nested coroutine makes each request finish before the next starts,
                // so downloads run one at a time.
                yield return RequestSpriteSync(url, (ret) =>
                {
                    if (!sprites.ContainsKey(url))
                    {
                        sprites.Add(url, ret);
                    }
                });
            }
            callback?.Invoke(sprites);
        }

        /// <summary>
        /// 预下载精灵图（非阻塞）
        /// </summary>
        /// <param name="urls">URL列表</param>
        public void PreloadSprites(string[] urls, System.Action callback = null)
        {
            // Starts every request at once without waiting; results reach later callers only
            // through resCache.
            foreach(string url in urls)
            {
                RequestSprite(url);
            }
        }

        /// <summary>
        /// 请求精灵图（非阻塞）
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="callback">回调函数</param>
        public void RequestSprite(string url, System.Action<Sprite> callback = null)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            // The key is only the last path segment, so .../a/icon.png and .../b/icon.png share
            // one cache entry and one file.
            string id = Path.GetFileName(url);
            if (resCache.ContainsKey(id))
            {
                callback?.Invoke(resCache[id]);
                return;
            }
            string folderPath = Application.persistentDataPath + "/ResCache/";
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            string path = folderPath + id;
            // A disk hit is decoded immediately and the callback runs before this method returns.
            if (File.Exists(path))
            {
                resCache.Add(id, LoadResCache(path));
                callback?.Invoke(resCache[id]);
            }
            else
            {
                // Only the first caller for a key starts a download; later callers just wait. A
                // key that already failed stays at 2, so no new download starts and the waiter
                // below finishes without calling back.
                if (!reqStates.ContainsKey(id))
                {
                    reqStates.Add(id, 0);
                    StartCoroutine(DoRequestSprite(id, url, (ret) => {
                        reqStates[id] = ret;
                    }));
                }
                StartCoroutine(WaitForRequestSprite(id, () =>
                {
                    if (resCache.ContainsKey(id))
                    {
                        callback?.Invoke(resCache[id]);
                    }
                }));
            }
        }

        private IEnumerator WaitForRequestSprite(string id, System.Action callback)
        {
            // Polls once per frame; the reqStates entry must already exist when this coroutine
            // starts, which the caller ensures.
            yield return new WaitUntil(() => reqStates[id] > 0);
            callback?.Invoke();
        }

        /// <summary>
        /// 请求精灵图（阻塞）
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="callback">回调函数</param>
        public IEnumerator RequestSpriteSync(string url, System.Action<Sprite> callback = null)
        {
            if (string.IsNullOrEmpty(url))
            {
                yield break;
            }
            string id = Path.GetFileName(url);
            if (resCache.ContainsKey(id))
            {
                callback?.Invoke(resCache[id]);
            }
            else
            {
                string folderPath = Application.persistentDataPath + "/ResCache/";
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
                string path = folderPath + id;
                if (File.Exists(path))
                {
                    resCache.Add(id, LoadResCache(path));
                }
                else
                {
                    if (!reqStates.ContainsKey(id))
                    {
                        reqStates.Add(id, 0);
                        StartCoroutine(DoRequestSprite(id, url, (ret) => {
                            reqStates[id] = ret;
                        }));
                    }
                    yield return new WaitUntil(() => reqStates[id] > 0);
                }
                if (resCache.ContainsKey(id))
                {
                    callback?.Invoke(resCache[id]);
                }
            }
        }

        private IEnumerator DoRequestSprite(string id, string url, System.Action<int> callback)
        {
            // The success delegate receives a Sprite; its texture is re-encoded as PNG and written
            // under the same key, so LoadResCache can later read it back without a download.
            yield return HttpHelper.DownloadWebTexture(url, (ret) => {
                var data = ret.texture.EncodeToPNG();
                File.WriteAllBytes($"{Application.persistentDataPath}/ResCache/{id}", data);

                // The sprite is cached before the state flips to 1, so every waiter released by
                // that change finds it in resCache.
                resCache.Add(id, ret);
                callback(1);
            }, () => {
                callback(2);
            });
        }

        private Sprite LoadResCache(string path)
        {
            var fs = new FileStream(path, FileMode.Open);
            fs.Seek(0, SeekOrigin.Begin);
            var data = new byte[fs.Length];
            fs.Read(data, 0, (int)fs.Length);
            fs.Close();
            fs.Dispose();
            fs = null;

            // LoadImage replaces the 1x1 placeholder with the decoded image's size, so a 128x64
            // PNG gives a 128x64 sprite pivoted at its centre.
            Texture2D tex = new Texture2D(1, 1);
            tex.LoadImage(data);
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }

        /// <summary>
        /// 临时缓存
        /// </summary>
        public IEnumerator TempSpriteSync(string url, System.Action<Sprite> callback = null)
        {
            if (string.IsNullOrEmpty(url))
            {
                yield break;
            }
            string id = Path.GetFileName(url);
            // Shares resCache and reqStates with RequestSprite. A key fetched here is later served
            // from memory there without ever being written to disk. A key already downloading
            // there is simply awaited here.
            if (resCache.ContainsKey(id))
            {
                callback?.Invoke(resCache[id]);
            }
            else
            {
                if (!reqStates.ContainsKey(id))
                {
                    reqStates.Add(id, 0);
                    StartCoroutine(DoTempSprite(id, url, (ret) => {
                        reqStates[id] = ret;
                    }));
                }
                yield return new WaitUntil(() => reqStates[id] > 0);
                if (resCache.ContainsKey(id))
                {
                    callback?.Invoke(resCache[id]);
                }
            }
        }

        /// <summary>
        /// Same as DoRequestSprite, but keeps the sprite only in memory; nothing is written under
        /// ResCache.
        /// </summary>
        private IEnumerator DoTempSprite(string id, string url, System.Action<int> callback)
        {
            yield return HttpHelper.DownloadWebTexture(url, (ret) => {
                resCache[id] = ret;
                callback(1);
            }, () => {
                callback(2);
            });
        }
    }
}
