// Stand-in for the platform's native share sheet (outside service): only logs what it was asked.
using UnityEngine;

namespace Services
{
    public static class ShareSheet
    {
        public static void Share(string text)
        {
            Debug.Log("ShareSheet: share " + text);
        }
    }
}
