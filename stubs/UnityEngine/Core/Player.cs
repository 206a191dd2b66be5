// Stand-in for Unity's player-wide static classes (Unity engine, not available here): Time,
// Application, Screen, Input, Debug and the script attributes. The host sets what a device would.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // Unlike Unity, deltaTime is not capped by Time.maximumDeltaTime (a third of a second
            // by default): a dt of 1 gives 1 here, 0.333 there.
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    public static class Application
    {
        internal static string s_PersistentDataPath = ".";

        public static string persistentDataPath
        {
            get { return s_PersistentDataPath; }
        }

        /// <summary>This is a player, never the editor.</summary>
        public static bool isEditor
        {
            get { return false; }
        }

        public static void Quit()
        {
            // Unity logs nothing on Quit; here the request is logged and only flagged for the
            // host.
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        internal static int s_Width = 720, s_Height = 1280;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }
    }

    public static class Input
    {
        internal static Vector2 s_MousePosition;
        internal static bool s_MouseDown;

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 can read as held; Unity also reports 1 and 2, the right and middle
            // buttons.
            return button == 0 && s_MouseDown;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.LogSink?.Invoke(message?.ToString() ?? "Null");
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Engine.Errors.Add(message?.ToString());
            Log("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            LogError(exception);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad,
        BeforeSceneLoad
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType;

        public RuntimeInitializeOnLoadMethodAttribute()
        {
        }

        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType)
        {
            this.loadType = loadType;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
