// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. Host-facing UI part.
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class HeadlessPlayer
    {
        // If go has a Button that is active in the hierarchy, enabled and interactable, runs its onClick and
        // answers true; else false.
        public static bool Click(GameObject go)
        {
            if (go == null)
            {
                return false;
            }
            Button button = go.GetComponent<Button>();
            return button != null && button.Press();
        }
    }
}
