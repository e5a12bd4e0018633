// Stand-in for UnityEngine statics and small types: Time, Input, Screen, Debug, Application, attributes, AndroidJavaClass/Object, Camera, physics holders.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
			frameCount++;
		}
		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public static class Input
	{
		public static int touchCount => Engine.TouchCount;
	}

	public static class Screen
	{
		public static int width => 640;
		public static int height => 1136;
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Debug
	{
		public static void Log(object message) => Write(LogType.Log, message);
		public static void Log(object message, Object context) => Write(LogType.Log, message);
		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
		public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogError(object message, Object context) => Write(LogType.Error, message);
		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
		public static void LogException(Exception e) => Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
		public static void LogException(Exception e, Object context) => LogException(e);

		static void Write(LogType type, object message, string stack = "")
		{
			string text = message?.ToString() ?? "Null";
			string tag = type == LogType.Log ? "Log" : type == LogType.Warning ? "Warning" : "Error";
			Console.Error.WriteLine("[" + tag + "] " + text);
			if (stack.Length > 0) Console.Error.WriteLine(stack);
			Application.Raise(text, stack, type);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void ClearHandlers() => logMessageReceived = null;
		internal static void Raise(string condition, string stack, LogType type)
		{
			var h = logMessageReceived;
			if (h == null) return;
			try { h(condition, stack, type); }
			catch (Exception e) { Console.Error.WriteLine("[Error] " + e); }
		}
		public static string persistentDataPath => Directory.CreateDirectory(Engine.FilesDir).FullName;
		public static string temporaryCachePath => Directory.CreateDirectory(Engine.CacheDir).FullName;
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static int loadedLevel => Engine.loadedLevel;
		public static string loadedLevelName => Engine.loadedLevelName;
		public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestLoad(name);
		public static void OpenURL(string url) => Console.Error.WriteLine("[OpenURL] " + url);
	}

	// Answers UnityPlayer.currentActivity.getApplicationContext().getFilesDir()/getCacheDir().getPath() with this machine's folders.
	public class AndroidJavaObject : IDisposable
	{
		readonly string path;
		public AndroidJavaObject(string className, params object[] args) { }
		internal AndroidJavaObject(string path, bool _) { this.path = path; }
		public T Call<T>(string method, params object[] args)
		{
			object r = method switch
			{
				"getApplicationContext" => new AndroidJavaObject(null, true),
				"getFilesDir" => new AndroidJavaObject(Directory.CreateDirectory(Engine.FilesDir).FullName, true),
				"getCacheDir" => new AndroidJavaObject(Directory.CreateDirectory(Engine.CacheDir).FullName, true),
				"getPath" or "getCanonicalPath" or "getAbsolutePath" => path,
				_ => null,
			};
			if (r == null) Debug.LogWarning("AndroidJavaObject." + method + " is not available here");
			return r is T t ? t : default;
		}
		public T GetStatic<T>(string field) => field == "currentActivity" && typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(null, true) : default;
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var g in Engine.SceneObjects())
					foreach (var c in g.comps)
						if (c is Camera cam && cam.isActiveAndEnabled)
						{
							if (g.tag == "MainCamera" || g.name == "Main Camera") return cam;
							first ??= cam;
						}
				return first;
			}
		}

		// Orthographic, one world unit per pixel, screen centre on the camera's position.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z - c.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
		internal static Vector3 ScreenToWorld(Camera cam, Vector2 s)
		{
			var c = cam == null ? Vector3.zero : cam.transform.position;
			return new Vector3(s.x - Screen.width / 2f + c.x, s.y - Screen.height / 2f + c.y, 0);
		}
	}

	// Physics parts used by SkeletonUtilityKinematicShadow: plain data holders.
	public class Joint : Component { public Vector3 connectedAnchor; }
	public class Collider : Component { }
	public class Rigidbody : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public void MovePosition(Vector3 p) => position = p;
		public void MoveRotation(Quaternion r) => rotation = r;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)] public abstract class PropertyAttribute : Attribute { }
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height = 8) { } }
	public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute(int minLines = 3, int maxLines = 3) { } }
	public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute(int lines = 3) { } }
	public sealed class HideInInspector : Attribute { }
	public sealed class DisallowMultipleComponent : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t0, Type t1 = null, Type t2 = null) { m_Type0 = t0; m_Type1 = t1; m_Type2 = t2; }
	}
}
