// Stand-in for Unity (UnityEngine.SceneManagement): plain headless implementation, not the engine. Scenes are
// built by code the host registers (HeadlessPlayer.RegisterScene); loading one replaces the loaded scene's
// objects and keeps the DontDestroyOnLoad ones.
namespace UnityEngine
{
    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly int handle;
        internal bool loaded = true;

        internal SceneData(string name, int handle)
        {
            this.name = name;
            this.handle = handle;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data)
        {
            m_Data = data;
        }

        public string name
        {
            get { return m_Data == null ? null : m_Data.name; }
        }

        public int handle
        {
            get { return m_Data == null ? 0 : m_Data.handle; }
        }

        // False for an asset's scene (none) and for an unloaded scene.
        public bool IsValid()
        {
            return m_Data != null && m_Data.loaded;
        }

        public override bool Equals(object other)
        {
            return other is Scene s && s.handle == handle;
        }

        public override int GetHashCode()
        {
            return handle;
        }
    }

    public static class SceneManager
    {
        // Called by the host outside a frame the scene loads at once; from game code, at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName);
        }

        // Progress rises by 0.1 at the end of each frame up to 0.9; once allowSceneActivation is true (and
        // 0.9 reached) the next end of frame loads the scene, then progress is 1.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestLoadAsync(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveSceneData);
        }

        // Only a root GameObject can be moved.
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            Engine.MoveToScene(go, scene.IsValid() ? scene.m_Data : null);
        }
    }
}
