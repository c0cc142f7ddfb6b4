using UnityEngine;

namespace RENLAVO
{
    /// <summary>
    /// 调试日志: writes its arguments, joined by spaces, through Debug.Log.
    /// </summary>
    public static class DDLog
    {
        public static void Log(params object[] args)
        {
            Debug.Log(args == null ? "null" : string.Join(" ", args));
        }
    }
}
