using UnityEngine.SceneManagement;

namespace RENLAVO
{
    public static class DDLoadLevel
    {
        /// <summary>
        /// Loads the scene alone (single mode); every object not kept by DontDestroyOnLoad goes.
        /// </summary>
        public static void LoadRoot(string name)
        {
            SceneManager.LoadScene(name);
        }
    }
}
