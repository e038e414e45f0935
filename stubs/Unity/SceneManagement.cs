// Stand-in for UnityEngine.SceneManagement.SceneManager: there are no built scenes, so a load is only recorded.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Build indices passed to LoadScene, in call order.</summary>
        public static readonly List<int> LoadedScenes = new List<int>();

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadedScenes.Add(sceneBuildIndex);
        }
    }
}
