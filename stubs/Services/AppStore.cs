// Stand-in for the app store's in-app purchase service (outside service): answers as for an unpaid user.
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
    /// <summary>
    /// No product info, every purchase fails, nothing to restore.
    /// </summary>
    public static class AppStore
    {
        public static void Connect(int appNum, IEnumerable<string> itemIds)
        {
            Debug.Log("AppStore: connect app " + appNum + " items " + string.Join(",", itemIds));
        }

        public static bool HasProductInfo()
        {
            return false;
        }

        public static string GetProductName(string itemId)
        {
            return "";
        }

        public static string GetProductPrice(string itemId)
        {
            return "";
        }

        public static bool Purchase(string itemId)
        {
            Debug.Log("AppStore: purchase " + itemId + " = false");
            return false;
        }

        public static List<string> Restore()
        {
            Debug.Log("AppStore: restore 0 items");
            return new List<string>();
        }
    }
}
