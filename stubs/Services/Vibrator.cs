// Stand-in for the device vibration motor (outside service): only logs what it was asked.
using UnityEngine;

namespace Services
{
    public static class Vibrator
    {
        public static void Vibrate(long milliseconds)
        {
            Debug.Log("Vibrator: vibrate " + milliseconds + " ms");
        }
    }
}
