/*
 * Web requests. DownloadWebTexture is a coroutine that fetches an image with HTTP GET and hands
 * it over as a sprite pivoted at its centre, or calls onError when the request or the decoding
 * fails.
 */
using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace Server
{
    public static class HttpHelper
    {
        private static readonly HttpClient client = new HttpClient();

        public static IEnumerator DownloadWebTexture(string url, Action<Sprite> onSprite, Action onError)
        {
            Task<byte[]> task = client.GetByteArrayAsync(url);
            yield return new WaitUntil(() => task.IsCompleted);

            Texture2D tex = new Texture2D(1, 1);
            if (!task.IsCompletedSuccessfully || !tex.LoadImage(task.Result))
            {
                Debug.Log($"DownloadWebTexture failed: {url} {task.Exception?.GetBaseException().Message}");
                onError?.Invoke();
                yield break;
            }
            onSprite?.Invoke(Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)));
        }
    }
}
