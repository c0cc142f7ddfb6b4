using UnityEngine.SceneManagement;

namespace RENLAVO
{
    /// <summary>
    /// 截屏工具. Nothing in the game takes screenshots, so only the start-up hook is here.
    /// </summary>
    public static class DDScreenShotNew
    {
        /// <summary>
        /// Called once from the first scene's Awake; there is nothing to prepare.
        /// </summary>
        public static void FirstCallFromScene(Scene scene)
        {
        }
    }
}
