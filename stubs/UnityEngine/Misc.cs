// Stand-in for UnityEngine statics and small types: Time, Input, Screen, Debug, Application, attributes, AndroidJavaClass/Object, Camera, physics holders.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance(float dt)
		{
			deltaTime = dt;
			time += dt;
			// Real time advances by the same simulated delta as game time here, unlike Unity,
			// where realtimeSinceStartup follows the wall clock.
			realtimeSinceStartup += dt;
			frameCount++;
		}
		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0;
			frameCount = 0;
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

	public enum LogType { Error, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) => Write(LogType.Log, message);
		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogException(Exception e) => Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");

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
		public static string temporaryCachePath => Directory.CreateDirectory(Engine.CacheDir).FullName;
		public static string loadedLevelName => Engine.loadedLevelName;
		public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestLoad(name);
		/// <summary>
		/// Only writes the address to standard error; Unity hands it to the operating system to
		/// open.
		/// </summary>
		public static void OpenURL(string url) => Console.Error.WriteLine("[OpenURL] " + url);
	}

	// Answers UnityPlayer.currentActivity.getApplicationContext().getFilesDir()/getCacheDir().getPath() with this machine's folders.
	public class AndroidJavaObject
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
				"getPath" => path,
				_ => null,
			};
			if (r == null) Debug.LogWarning("AndroidJavaObject." + method + " is not available here");
			return r is T t ? t : default;
		}
		public T GetStatic<T>(string field) => field == "currentActivity" && typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(null, true) : default;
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
							// The main camera is picked by the object name "Main Camera", falling
							// back to the first active and enabled camera in scene order, whereas
							// Unity picks by the MainCamera tag and gives null when no camera is
							// tagged.
							if (g.name == "Main Camera") return cam;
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
		/// <summary>
		/// The new pose is set at once, whereas Unity applies MovePosition and MoveRotation during
		/// the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) => position = p;
		public void MoveRotation(Quaternion r) => rotation = r;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)] public abstract class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type t0) { m_Type0 = t0; }
	}
}
