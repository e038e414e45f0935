// Stand-in for UnityEngine.SceneManagement.SceneManager: there are no built scenes, so a load does nothing.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
        }
    }
}
