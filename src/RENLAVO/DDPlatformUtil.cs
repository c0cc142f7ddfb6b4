/*
 * Wraps static calls to an Android Java helper that checks whether a package is installed,
 * launches it, or sends the Unity activity to the background, and reads the device's Android ID
 * through Settings.Secure. Each call creates its own Java class handle and disposes it afterwards;
 * the schema methods always return false.
 */
using UnityEngine;

namespace RENLAVO
{
    class DDPlatformUtil
    {
        public static bool HasPackage(string packageName)
        {
            AndroidJavaClass jc = new AndroidJavaClass("dd.util.DDPlatformUtil");
            bool ret = jc.CallStatic<bool>("HasPackage", packageName);
            jc.Dispose();
            return ret;
        }

        /// <summary>
        /// mainActivity defaults to the Unity player activity class name and is passed on together
        /// with the package name.
        /// </summary>
        public static bool StartPackage(string packageName, string mainActivity = "com.unity3d.player.UnityPlayerActivity")
        {
            AndroidJavaClass jc = new AndroidJavaClass("dd.util.DDPlatformUtil");
            bool ret = jc.CallStatic<bool>("StartPackage", packageName, mainActivity);
            jc.Dispose();
            return ret;
        }

        public static void MoveUnityAppToBack()
        {
            AndroidJavaClass jc = new AndroidJavaClass("dd.util.DDPlatformUtil");
            jc.CallStatic("MoveUnityAppToBack");
            jc.Dispose();
        }

        public static bool HasSchema(string schemaName)
        {
            return false;
        }

        public static bool OpenSchema(string schemaName)
        {
            return false;
        }

        public static string GetAdmobDeviceID()
        {
            try
            {
                AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
                AndroidJavaClass settings = new AndroidJavaClass("android.provider.Settings$Secure");
                string ANDROID_ID = settings.GetStatic<string>("ANDROID_ID");
                // Settings.Secure.getString with the ANDROID_ID key returns the device's Android
                // ID; the handles are disposed only on success, and any exception yields an empty
                // string.
                string id = settings.CallStatic<string>("getString", contentResolver, ANDROID_ID);
                settings.Dispose();
                contentResolver.Dispose();
                currentActivity.Dispose();
                up.Dispose();
                return id;
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }
    }
}
