/*
 * Resources (JOBS 18): assets by id through ResConfig, and remote sprites from a loopback server,
 * downloaded once, then kept in memory and in the ResCache folder (temporary ones in memory only).
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Res;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Checks ResourceLoader against a small HTTP server running on the loopback address. Assets are
/// looked up by id, and an unknown id gives null. Remote sprites are downloaded once, shared by
/// requests that arrive together, kept in memory and written to ResCache. A later launch reads them
/// back from disk. The request counter shows which paths hit the network.
/// </summary>
public class ResourceTests : GameTest
{
    /// <summary>
    /// Each step sleeps 5 ms so the server's background thread can answer between engine steps.
    /// </summary>
    static bool Wait(Func<bool> done) => Engine.RunUntil(() => { Thread.Sleep(5); return done(); }, 20);

    [Fact]
    public void AssetsByIdAndRemoteSpritesCachedInMemoryAndOnDisk()
    {
        // Binding to port 0 gets a free port from the system; the listener is stopped so
        // HttpListener can take that port.
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        string url = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
        port.Stop();
        // A 4x2 texture, so width and height tell the downloaded sprite apart.
        byte[] png = new Texture2D(4, 2).EncodeToPNG();
        int requests = 0;
        using var http = new HttpListener();
        http.Prefixes.Add(url);
        http.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                var c = await http.GetContextAsync();
                Interlocked.Increment(ref requests);
                if (c.Request.Url.AbsolutePath == "/missing.png")
                    c.Response.StatusCode = 404;
                else
                    c.Response.OutputStream.Write(png);
                c.Response.Close();
            }
        });

        Launch();
        var loader = ResourceLoader.Instance;
        Assert.NotNull(loader.LoadPrefab("Offline").GetComponent<OfflineDialog>());
        Assert.Equal("Burger", loader.LoadSprite("Burger").name);
        Assert.Same(loader.grayMat, loader.LoadMaterial("Gray"));
        Assert.Null(loader.LoadPrefab("None"));
        Assert.Null(loader.LoadSprite("None"));
        Assert.Null(loader.LoadMaterial("None"));

        Sprite a = null, b = null, c = null, t = null;
        // Both requests are in flight together and get one sprite from a single download.
        loader.RequestSprite(url + "icon.png", s => a = s);
        loader.RequestSprite(url + "icon.png", s => b = s);
        Assert.True(Wait(() => a != null && b != null));
        Assert.Same(a, b);
        Assert.Equal(4, a.texture.width);
        // The third request is served from memory without a new download.
        loader.RequestSprite(url + "icon.png", s => c = s);
        Assert.Same(a, c);
        Assert.True(File.Exists(Path.Combine(DataDir, "ResCache", "icon.png")));

        loader.StartCoroutine(loader.TempSpriteSync(url + "temp.png", s => t = s));
        Assert.True(Wait(() => t != null));
        Assert.False(File.Exists(Path.Combine(DataDir, "ResCache", "temp.png")));
        bool failed = false;
        loader.RequestSprite(url + "missing.png", s => failed = true);
        Assert.True(Wait(() => Log.Exists(l => l.Contains("DownloadWebTexture failed"))));
        Engine.Run(0.2f);
        Assert.False(failed);
        // The three requests are icon, temp and missing; missing.png gets a 404, and its callback
        // is never called.
        Assert.Equal(3, requests);

        Launch();
        loader = ResourceLoader.Instance;
        t = null;
        // A temporary download of a key that the disk cache serves meanwhile still finishes.
        loader.StartCoroutine(loader.TempSpriteSync(url + "icon.png", s => t = s));
        loader.RequestSprite(url + "icon.png", s => c = s);
        // After the relaunch the memory cache is empty, so the sprite is a new object read from
        // ResCache with no request. The temporary download of the same key still makes one, giving
        // 4.
        Assert.NotSame(a, c);
        Assert.Equal(2, c.texture.height);
        Assert.True(Wait(() => t != null));
        Assert.Equal(4, requests);
    }
}
