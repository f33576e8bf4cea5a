/*
 * Wraps the Android vibrator service for Unity. The static constructor reads the device API level,
 * gets the service from the current Unity activity, and loads VibrationEffect only on API 26 and
 * above. Vibrate then uses the duration-only call below API 26, or a one-shot effect with an
 * amplitude from API 26 on.
 */
namespace Android.System
{
    using UnityEngine;

    public static class Vibrator
    {
        private static AndroidJavaObject vibrator;
        private static AndroidJavaClass vibrationEffectClass;
        private static int api;

        static Vibrator()
        {
            using (AndroidJavaClass buildClass = new AndroidJavaClass("android.os.Build$VERSION"))
            {
                api = buildClass.GetStatic<int>("SDK_INT");                
            }

            using(AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using(AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");
                }
            }


            // api > 25 is the same bound as the api < 26 test in Vibrate, so vibrationEffectClass
            // is set on every path that uses it.
            if (api > 25)
            {
                vibrationEffectClass = new AndroidJavaClass("android.os.VibrationEffect");
            }
        }

        /// <summary>
        /// Vibrate the phone with the specified duration and amplitude.
        /// </summary>
        /// <param name="milliseconds">The vibration duration.</param>
        /// <param name="amplitude">The vibration amplitude (0-255)</param>
        public static void Vibrate(long milliseconds, int amplitude = 128)
        {
            if (api < 26)
            {
                vibrator.Call("vibrate", milliseconds);
            }
            else
            {
                // Clamps the amplitude to 1..255: 0 becomes 1, 300 becomes 255, and the default
                // 128 passes through unchanged.
                amplitude = Mathf.Max(Mathf.Min(amplitude, 255), 1);
                AndroidJavaObject vibrationEffect = vibrationEffectClass.CallStatic<AndroidJavaObject>("createOneShot", milliseconds, amplitude);
                vibrator.Call("vibrate", vibrationEffect);
            }
        }
    }
}
