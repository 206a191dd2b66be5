// Stand-in for the Ohayoo (ByteDance LightGame) SDK core, not available here: LGSDKCore.Init,
// the SDK's Singeton<T> holder, and the dispatcher through which every SDK callback arrives on a
// later frame, as the SDK posts its results to the main thread.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public class LGInitSuccessInfo
    {
        public string DeviceID, InstallID, SsID, UserUniqueID;
    }

    public static class LGSDKCore
    {
        // Init always succeeds.
        public static void Init(Action<LGInitSuccessInfo> success, Action<int, string> fail)
        {
            LGSDKDispatcher.Post(() =>
            {
                Debug.Log("[SDK] init succeeded");
                success(new LGInitSuccessInfo { DeviceID = "stand-in-device", InstallID = "stand-in-install", SsID = "stand-in-ss", UserUniqueID = "" });
            });
        }
    }

    // The SDK's lazily created service holder (spelled so in the SDK).
    public static class Singeton<T> where T : class, new()
    {
        static T instance;

        public static T Instance
        {
            get { return instance ??= new T(); }
        }
    }

    // Hidden object whose Update runs the posted callbacks: those posted before a frame's
    // LateUpdate run in the next frame's Update, so none runs inside the call that asked for it.
    // The queues live on the instance: callbacks pending when the engine's objects are destroyed
    // go with it, and a new dispatcher is made once the old one is gone.
    internal class LGSDKDispatcher : MonoBehaviour
    {
        static LGSDKDispatcher instance;
        List<Action> posted = new List<Action>();
        List<Action> due = new List<Action>();

        internal static void Post(Action callback)
        {
            if (instance == null)
            {
                var go = new GameObject("[LGSDK]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<LGSDKDispatcher>();
            }
            instance.posted.Add(callback);
        }

        void Update()
        {
            var now = due;
            due = new List<Action>();
            foreach (var callback in now)
            {
                callback();
            }
        }

        void LateUpdate()
        {
            due.AddRange(posted);
            posted.Clear();
        }
    }
}
