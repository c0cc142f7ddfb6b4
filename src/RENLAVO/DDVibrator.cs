namespace RENLAVO
{
    /// <summary>
    /// Vibrates the device, handed on to the vibration motor.
    /// </summary>
    public static class DDVibrator
    {
        public static void Vibrate毫秒(int aMilliseconds)
        {
            Services.Vibrator.Vibrate(aMilliseconds);
        }
    }
}
