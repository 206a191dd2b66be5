// Stand-in for UnityEngine.SceneManagement (Unity engine, not available here): a load replaces
// the scene at the end of the frame; the scenes themselves are the host's (Engine.AddScene).
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }

        public string name
        {
            get { return Engine.SceneName(buildIndex); }
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.s_ActiveScene };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestScene(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            for (int i = 0; i < Engine.SceneCount; i++)
            {
                if (Engine.SceneName(i) == sceneName)
                    Engine.RequestScene(i);
            }
        }
    }
}
