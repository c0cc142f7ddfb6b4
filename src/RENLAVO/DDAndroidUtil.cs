/*
 * Reads an Android application metadata value by key through a cached Java helper class, returning
 * the text "null" if the call throws.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENLAVO
{
    public class DDAndroidUtil
    {
        /// <summary>
        /// Created on first use and reused for every later lookup.
        /// </summary>
        private static AndroidJavaClass sClz = null;

        public static string GetApplicationMeta(string key)
        {
            try
            {
                if (sClz == null)
                {
                    sClz = new AndroidJavaClass("com.dd.DDAndroidUtil");
                }

                return sClz.CallStatic<string>("getAppMetaData", null, key);
            }
            catch (System.Exception ex)
            {
                Debug.Log($"出错了KKKKK, ex={ex}");
                return "null";
            }
        }
    }
}
