// Stand-in for the app store's in-app purchase service (outside service): answers as for an unpaid user.
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
    /// <summary>
    /// No product info, every purchase fails, nothing to restore. Only a test's own call to
    /// TestOffer changes that; TestReset returns to the unpaid answers.
    /// </summary>
    public static class AppStore
    {
        private static readonly Dictionary<string, string[]> sOffered = new Dictionary<string, string[]>();
        private static readonly List<string> sBought = new List<string>();

        public static void Connect(int appNum, IEnumerable<string> itemIds)
        {
            Debug.Log("AppStore: connect app " + appNum + " items " + string.Join(",", itemIds));
        }

        public static bool HasProductInfo()
        {
            return sOffered.Count > 0;
        }

        public static string GetProductName(string itemId)
        {
            string[] info;
            return sOffered.TryGetValue(itemId, out info) ? info[0] : "";
        }

        public static string GetProductPrice(string itemId)
        {
            string[] info;
            return sOffered.TryGetValue(itemId, out info) ? info[1] : "";
        }

        /// <summary>
        /// Succeeds only for an item a test has offered.
        /// </summary>
        public static bool Purchase(string itemId)
        {
            bool ok = sOffered.ContainsKey(itemId);
            Debug.Log("AppStore: purchase " + itemId + " = " + ok);
            if (ok && !sBought.Contains(itemId))
            {
                sBought.Add(itemId);
            }
            return ok;
        }

        /// <summary>
        /// The items bought earlier; none unless a test offered and bought one.
        /// </summary>
        public static List<string> Restore()
        {
            Debug.Log("AppStore: restore " + sBought.Count + " items");
            return new List<string>(sBought);
        }

        public static void TestOffer(string itemId, string name, string price)
        {
            sOffered[itemId] = new string[] { name, price };
        }

        public static void TestReset()
        {
            sOffered.Clear();
            sBought.Clear();
        }
    }
}
