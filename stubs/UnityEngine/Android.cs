// Stand-in for Unity's Android bridge (AndroidJavaClass / AndroidJavaObject) and, behind it, a small
// stand-in Android device: its API level, the current activity, the vibrator service and
// VibrationEffect.createOneShot. What the vibrator is asked to do is recorded for the host to read.
// Any other class, field or method throws, as a missing one would on a phone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Not part of Unity: the stand-in phone.</summary>
	public static class AndroidDevice
	{
		public struct Vibration
		{
			public long milliseconds;
			/// <summary>-1 for the plain call, which has no amplitude.</summary>
			public int amplitude;
		}

		/// <summary>android.os.Build.VERSION.SDK_INT; the host may set it before the scripts first ask.</summary>
		public static int sdkInt = 28;
		public static readonly List<Vibration> vibrations = new List<Vibration>();
	}

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		readonly object[] fields;

		internal AndroidJavaObject(string className, params object[] fields)
		{
			this.className = className;
			this.fields = fields;
		}

		public T GetStatic<T>(string fieldName)
		{
			if (className == "android.os.Build$VERSION" && fieldName == "SDK_INT")
			{
				return (T)(object)AndroidDevice.sdkInt;
			}
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
			{
				return (T)(object)new AndroidJavaObject("android.app.Activity");
			}
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == "android.os.VibrationEffect" && methodName == "createOneShot" && args.Length == 2)
			{
				return (T)(object)new AndroidJavaObject("android.os.VibrationEffect", Convert.ToInt64(args[0]), Convert.ToInt32(args[1]));
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			if (className == "android.app.Activity" && methodName == "getSystemService" && "vibrator".Equals(args[0]))
			{
				return (T)(object)new AndroidJavaObject("android.os.Vibrator");
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
		}

		public void Call(string methodName, params object[] args)
		{
			if (className == "android.os.Vibrator" && methodName == "vibrate" && args.Length == 1)
			{
				var effect = args[0] as AndroidJavaObject;
				if (effect == null)
				{
					AndroidDevice.vibrations.Add(new AndroidDevice.Vibration { milliseconds = Convert.ToInt64(args[0]), amplitude = -1 });
					return;
				}
				if (effect.className == "android.os.VibrationEffect")
				{
					if (AndroidDevice.sdkInt < 26)
					{
						throw new AndroidJavaException("java.lang.NoSuchMethodError: android.os.Vibrator.vibrate(VibrationEffect)");
					}
					AndroidDevice.vibrations.Add(new AndroidDevice.Vibration { milliseconds = (long)effect.fields[0], amplitude = (int)effect.fields[1] });
					return;
				}
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		static readonly string[] classes = { "android.os.Build$VERSION", "com.unity3d.player.UnityPlayer", "android.os.VibrationEffect" };

		public AndroidJavaClass(string className) : base(className)
		{
			if (Array.IndexOf(classes, className) < 0 || (className == "android.os.VibrationEffect" && AndroidDevice.sdkInt < 26))
			{
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
		}
	}
}
