/*
 * Mirrors Unity log output into a native console on Android and lets game code show, hide and
 * clear it. One persistent instance owns an IPlatform; InitPlatform creates it and hooks
 * Application.logMessageReceived so each message is passed over JNI. On other platforms no
 * IPlatform is created, so the component destroys its own object. The static Show, Hide and Clear
 * go through the instance and log an error when there is none.
 */
using System;
using UnityEngine;

namespace LunarConsolePluginInternal
{
    public static class Constants
    {
	    public static readonly string Version = "0.4.2b";
	    public static readonly string UpdateJsonURL = "https://raw.githubusercontent.com/SpaceMadness/lunar-unity-console/master/Builder/updater.json";
	
	    public static readonly string PluginName = "LunarConsole";
	    public static readonly string PluginDisplayName = "Lunar Mobile Console";
	    /// <summary>
	    /// Yields "Assets/LunarConsole/Scripts/LunarConsole.cs".
	    /// </summary>
	    public static readonly string PluginScriptPath = "Assets/" + PluginName + "/Scripts/" + PluginName + ".cs";
    }
}

namespace LunarConsolePlugin
{
using LunarConsolePluginInternal;

public class LunarConsole : MonoBehaviour
{
	private interface IPlatform
	{
		void OnLogMessageReceived(string message, string stackTrace, LogType type);
		
		bool ShowConsole();
		bool HideConsole();
		void ClearConsole();
	}

	/// <summary>
	/// Wraps the plugin's static Java methods. Method IDs are looked up once in the constructor and
	/// the argument arrays are reused, so logging a message allocates only its two Java strings.
	/// </summary>
	private class PlatformAndroid : IPlatform
	{
		private static readonly string PluginClassName = "spacemadness.com.lunarconsole.console.ConsolePlugin";

		private readonly AndroidJavaClass pluginClass;
		private readonly IntPtr pluginClassRaw;
		private readonly object logLock = new object();

		private readonly IntPtr methodLogMessage;
		private readonly IntPtr methodShowConsole;
		private readonly IntPtr methodHideConsole;
		private readonly IntPtr methodClearConsole;
		
		private readonly jvalue[] args0 = new jvalue[0];
		private readonly jvalue[] args3 = new jvalue[3];

		public PlatformAndroid(string version, string target, int capacity, int trim, string gesture)
		{
			pluginClass = new AndroidJavaClass(PluginClassName);
			pluginClassRaw = pluginClass.GetRawClass();

			// The native init receives the version, target object name, capacity, trim and gesture
			// name, in the order of this JNI signature.
			IntPtr methodInit = GetStaticMethod(pluginClassRaw, "init", "(Ljava.lang.String;Ljava.lang.String;IILjava.lang.String;)V");
			CallStaticVoidMethod(methodInit, new jvalue[] { jval(version), jval(target), jval(capacity), jval(trim), jval(gesture) });
			
			methodLogMessage = GetStaticMethod(pluginClassRaw, "logMessage", "(Ljava.lang.String;Ljava.lang.String;I)V");
			methodShowConsole = GetStaticMethod(pluginClassRaw, "show", "()V");
			methodHideConsole = GetStaticMethod(pluginClassRaw, "hide", "()V");
			methodClearConsole = GetStaticMethod(pluginClassRaw, "clear", "()V");
		}

		/// <summary>
		/// The Java class handle is released when this wrapper is finalized.
		/// </summary>
		~PlatformAndroid()
		{
			pluginClass.Dispose();
		}

		/// <summary>
		/// args3 is shared by every call, so filling and sending it stay under one lock. The log
		/// type travels as its integer value; the two Java strings are released after the call.
		/// </summary>
		public void OnLogMessageReceived(string message, string stackTrace, LogType type)
		{
			lock(logLock)
			{
				args3[0] = jval(message);
				args3[1] = jval(stackTrace);
				args3[2] = jval((int)type);
				CallStaticVoidMethod(methodLogMessage, args3);
				AndroidJNI.DeleteLocalRef(args3[0].l);
				AndroidJNI.DeleteLocalRef(args3[1].l);
			}
		}

		/// <summary>
		/// Returns false instead of throwing when the native call fails.
		/// </summary>
		public bool ShowConsole()
		{
			try
			{
				CallStaticVoidMethod(methodShowConsole, args0);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public bool HideConsole()
		{
			try
			{
				CallStaticVoidMethod(methodHideConsole, args0);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Unlike Show and Hide, a failure here is swallowed and reports no result.
		/// </summary>
		public void ClearConsole()
		{
			try
			{
				CallStaticVoidMethod(methodClearConsole, args0);
			}
			catch (Exception)
			{
				
			}
		}

		private static IntPtr GetStaticMethod(IntPtr classRaw, string name, string signature)
		{
			return AndroidJNIHelper.GetMethodID(classRaw, name, signature, true);
		}

		private void CallStaticVoidMethod(IntPtr method, jvalue[] args)
		{
			AndroidJNI.CallStaticVoidMethod(pluginClassRaw, method, args);
		}

		private bool CallStaticBoolMethod(IntPtr method, jvalue[] args)
		{
			return AndroidJNI.CallStaticBooleanMethod(pluginClassRaw, method, args);
		}

		/// <summary>
		/// Creates a Java string local reference, which the caller has to delete.
		/// </summary>
		private jvalue jval(string value)
		{
			jvalue val = new jvalue();
			val.l = AndroidJNI.NewStringUTF(value);
			return val;
		}

		private jvalue jval(int value)
		{
			jvalue val = new jvalue();
			val.i = value;
			return val;
		}
	}
	
	public static Action onConsoleOpened { get; set; }
	public static Action onConsoleClosed { get; set; }

	/// <summary>
	/// capacity and trim go to the native init after trim is capped at capacity.
	/// </summary>
	[Range(128, 65536)]
	[Tooltip("Logs will be trimmed to the capacity")]
	public int capacity = 4096;

	[Tooltip("How many logs will be trimmed when console overflows")]
	[Range(128, 65536)]
	public int trim = 512;

	[Tooltip("Gesture type to open the console")]
	public Gesture gesture = Gesture.SwipeDown;

	private static LunarConsole instance;
	private IPlatform platform;

	private void Awake()
	{
		InitInstance();
	}

	private void OnEnable()
	{
		InitInstance();
	}

	/// <summary>
	/// Runs from both Awake and OnEnable. The first object whose platform starts becomes the
	/// instance and survives scene loads; later copies, or an object whose platform failed to
	/// start, are destroyed. Re-enabling the instance does nothing.
	/// </summary>
	private void InitInstance()
	{
		if (instance == null)
		{
			if (InitPlatform(capacity, trim))
			{
				instance = this;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	private void ShowConsole()
	{
		if (platform != null)
		{
			platform.ShowConsole();
		}
	}

	private void HideConsole()
	{
		if (platform != null)
		{
			platform.HideConsole();
		}
	}

	private void ClearConsole()
	{
		if (platform != null)
		{
			platform.ClearConsole();
		}
	}

	private bool InitPlatform(int capacity, int trim)
	{
		try
		{
			if (platform == null)
			{
				// For example, capacity 256 with trim 512 sends a trim of 256.
				trim = Math.Min(trim, capacity);
				platform = CreatePlatform(capacity, trim);
				if (platform != null)
				{
					// The handler is registered only after a platform exists, so forwarded
					// messages always reach a non-null platform.
					Application.logMessageReceived += (string message, string stackTrace, LogType type) => { platform.OnLogMessageReceived(message, stackTrace, type); };
					return true;
				}
			}
		}
		catch (Exception e)
		{
			// Any failure, including JNI lookup errors, ends here and returns false, so
			// InitInstance destroys the object.
			Debug.LogError("Can't init " + LunarConsolePluginInternal.Constants.PluginName + ": " + e.Message);
		}

		return false;
	}

	private IPlatform CreatePlatform(int capacity, int trim)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return new PlatformAndroid(Constants.Version, gameObject.name, capacity, trim, GetGestureName(gesture));
		}

		return null;
	}
		
	private static string GetGestureName(Gesture gesture)
	{
		// For example, Gesture.SwipeDown becomes "SwipeDown".
		return gesture.ToString();
	}

	/// <summary>
	/// The data argument is ignored; only subscribed handlers run.
	/// </summary>
	private void ConsoleOpenCallback(string data)
	{
		if (onConsoleOpened != null)
		{
			onConsoleOpened();
		}
	}

	private void ConsoleCloseCallback(string data)
	{
		if (onConsoleClosed != null)
		{
			onConsoleClosed();
		}
	}

	/// <summary>
	/// With no live instance, this logs an error rather than throwing.
	/// </summary>
	public static void Show()
	{
		if (instance != null)
		{
			instance.ShowConsole();
		}
		else
		{
			Debug.LogError("Can't show " + LunarConsolePluginInternal.Constants.PluginName + ": instance is not initialized. Make sure you've installed it correctly");
		}
	}

	public static void Hide()
	{
	    if (instance != null) 
		{
			instance.HideConsole();
	    } 
		else 
		{
			Debug.LogError("Can't hide " + LunarConsolePluginInternal.Constants.PluginName + ": instance is not initialized. Make sure you've installed it correctly");
	    }
	}

	public static void Clear()
	{
	    if (instance != null) 
		{
			instance.ClearConsole();
	    } 
		else 
		{
			Debug.LogError("Can't clear " + LunarConsolePluginInternal.Constants.PluginName + ": instance is not initialized. Make sure you've installed it correctly");
	    }
	}
}
}
