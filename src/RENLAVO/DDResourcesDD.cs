using UnityEngine;

namespace RENLAVO
{
    /// <summary>
    /// Loads an asset from Resources by path; null when there is none.
    /// </summary>
    public static class DDResourcesDD
    {
        public static T Load<T>(string path) where T : Object
        {
            return Resources.Load<T>(path);
        }
    }
}
