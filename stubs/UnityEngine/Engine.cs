// Stand-in for the Unity player loop: the host API (Engine), lifecycle calls, coroutines, Instantiate cloning, Destroy, scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Engine
	{
		public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string FilesDir = Path.Combine(Path.GetTempPath(), "nekogame", "files");
		public static string CacheDir = Path.Combine(Path.GetTempPath(), "nekogame", "cache");
		public static int TouchCount;
		public static Func<string, GameObject> PrefabResolver;

		enum Scope { Runtime, Builder, Prefab }
		static Scope scope;
		static List<GameObject> deferred = new List<GameObject>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Behaviour> startQueue = new List<Behaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<(string name, AsyncOperation op)> loadQueue = new List<(string, AsyncOperation)>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		internal static string loadedLevelName = "";

		// ---- host API ----
		public static void RegisterScene(string name, Action build)
		{
			if (!sceneNames.Contains(name)) sceneNames.Add(name);
			builders[name] = build;
		}
		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			prefabs[path] = build;
			Resources.Forget(path);
		}
		public static GameObject Prefab(Func<GameObject> build)
		{
			var prev = scope;
			scope = Scope.Prefab;
			try { return build(); } finally { scope = prev; }
		}
		public static void LoadScene(string name) => DoLoad(name, null);
		public static IEnumerable<GameObject> RootObjects => objects.Where(g => g.inScene && !g.destroyed && g.transform.parentT == null).ToList();
		public static string PathOf(GameObject go)
		{
			var s = go.name;
			for (var t = go.transform.parentT; t != null; t = t.parentT) s = t.name + "/" + s;
			return s;
		}

		/// <summary>One frame; input (the host's touches) is handled after Start, where the event system's Update would.</summary>
		public static void Step(float deltaTime, Action input = null)
		{
			Time.Advance(deltaTime);
			var starts = startQueue.ToList();
			startQueue.Clear();
			foreach (var b in starts)
				if (!b.destroyed && b.onEnabled && !b.started) { b.started = true; Call(b, "Start"); }
			input?.Invoke();
			CallAll("FixedUpdate");
			CallAll("Update");
			foreach (var r in routines.ToList())
			{
				if (r.done) continue;
				bool ready = r.wait switch
				{
					WaitForEndOfFrame => false,
					Coroutine => false,
					WaitForSeconds => Time.time >= r.until && Time.frameCount > r.frame,
					AsyncOperation op => op.isDone,
					_ => Time.frameCount > r.frame,
				};
				if (ready) Advance(r);
			}
			foreach (var b in behaviours.ToList())
				if (b is Animator a && a.onEnabled && !a.destroyed) a.Advance(Time.deltaTime);
			CallAll("LateUpdate");
			foreach (var r in routines.Where(r => r.wait is WaitForEndOfFrame).ToList())
				if (!r.done) Advance(r);
			var due = destroyQueue.ToList();
			destroyQueue.Clear();
			foreach (var o in due) DestroyNow(o);
			var loads = loadQueue.ToList();
			loadQueue.Clear();
			foreach (var l in loads) DoLoad(l.name, l.op);
		}
		public static void Pause(bool paused) => CallAll("OnApplicationPause", paused, false);
		public static void Quit() => CallAll("OnApplicationQuit", null, false);
		public static void Reset()
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); startQueue.Clear(); routines.Clear();
			destroyQueue.Clear(); loadQueue.Clear(); deferred.Clear();
			scope = Scope.Runtime;
			Resources.Forget(null);
			Time.Reset();
			loadedLevelName = "";
			TouchCount = 0;
			AudioListener.volume = 1f;
			Application.ClearHandlers();
		}

		// ---- object registry and lifecycle ----
		internal static void Register(GameObject g)
		{
			objects.Add(g);
			g.inScene = scope != Scope.Prefab;
			if (scope == Scope.Builder) { g.pending = true; deferred.Add(g); }
		}
		internal static void Added(Component c)
		{
			if (c is Behaviour b) { behaviours.Add(b); RefreshBehaviour(b); }
		}
		static bool Live(GameObject g) => g.inScene && !g.pending && !g.destroyed && g.activeInHierarchy;
		internal static IEnumerable<GameObject> SceneObjects()
		{
			var stack = new Stack<Transform>();
			foreach (var g in ((IEnumerable<GameObject>)RootObjects).Reverse()) stack.Push(g.transform);
			while (stack.Count > 0)
			{
				var t = stack.Pop();
				yield return t.gameObject;
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
		}

		internal static void Refresh(GameObject g)
		{
			foreach (var b in g.comps.OfType<Behaviour>().ToList()) RefreshBehaviour(b);
			foreach (var c in g.transform.children.ToList()) Refresh(c.gameObject);
		}
		internal static void RefreshBehaviour(Behaviour b)
		{
			if (b.destroyed || b.go == null) return;
			bool live = Live(b.go);
			if (live && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
				live = Live(b.go) && !b.destroyed;
			}
			bool on = live && b.enabled;
			if (on && !b.onEnabled)
			{
				b.onEnabled = true;
				Call(b, "OnEnable");
				if (!b.started && !startQueue.Contains(b)) startQueue.Add(b);
			}
			else if (!on && b.onEnabled)
			{
				b.onEnabled = false;
				Call(b, "OnDisable");
			}
			if (!live) StopRoutine(r => r.owner == b);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static object Call(Behaviour b, string name, object arg = null)
		{
			var key = (b.GetType(), name);
			if (!methods.TryGetValue(key, out var m))
			{
				int n = arg == null ? 0 : 1;
				for (var t = b.GetType(); m == null && t != typeof(Behaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == n && !x.IsGenericMethod);
				methods[key] = m;
			}
			if (m == null) return null;
			try
			{
				var r = m.Invoke(b, arg == null ? null : new[] { arg });
				if (name == "Start" && r is IEnumerator ie && b is MonoBehaviour mb) StartRoutine(mb, ie);
				return r;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}
		// started: Update-style calls need Start done; else any awoken behaviour on a live object
		static void CallAll(string name, object arg = null, bool started = true)
		{
			foreach (var b in behaviours.ToList())
				if (!b.destroyed && (started ? b.onEnabled && b.started : b.awoken && Live(b.go))) Call(b, name, arg);
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object o) => destroyQueue.Add(o);
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.dying) return;
				var all = new List<GameObject>();
				void Collect(GameObject x) { x.dying = true; all.Add(x); foreach (var c in x.transform.children) Collect(c.gameObject); }
				Collect(g);
				var bs = all.SelectMany(x => x.comps.OfType<Behaviour>()).ToList();
				foreach (var b in bs) if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
				foreach (var b in bs) { if (b.awoken) Call(b, "OnDestroy"); StopRoutine(r => r.owner == b); }
				g.transform.parentT?.children.Remove(g.transform);
				foreach (var x in all) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; }
				objects.RemoveAll(x => x.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
			}
			else if (o is Transform)
				Debug.LogError("Destroying the transform component is not allowed; destroy the game object instead.");
			else if (o is Component c)
			{
				if (c is Behaviour b)
				{
					if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
					if (b.awoken) Call(b, "OnDestroy");
					StopRoutine(r => r.owner == b);
					behaviours.Remove(b);
				}
				c.go.comps.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		// ---- coroutines ----
		internal sealed class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator it;
			internal Coroutine handle;
			internal object wait;
			internal int frame;
			internal float until;
			internal bool done;
			internal List<Routine> waiters = new List<Routine>();
		}
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator it)
		{
			if (it == null) throw new NullReferenceException("routine is null");
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var r = new Routine { owner = owner, it = it };
			r.handle = new Coroutine { routine = r };
			routines.Add(r);
			Advance(r);
			return r.handle;
		}
		static void Advance(Routine r)
		{
			bool more;
			try { more = r.it.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); r.done = true; routines.Remove(r); return; }
			if (r.done) return;
			if (!more)
			{
				r.done = true;
				routines.Remove(r);
				foreach (var w in r.waiters) if (!w.done) Advance(w);
				return;
			}
			r.wait = r.it.Current;
			r.frame = Time.frameCount;
			if (r.wait is WaitForSeconds s) r.until = Time.time + s.seconds;
			if (r.wait is IEnumerator ie) r.wait = StartRoutine(r.owner, ie);
			if (r.wait is Coroutine c)
			{
				if (c.routine.done) r.wait = null;
				else c.routine.waiters.Add(r);
			}
		}
		internal static void StopRoutine(Func<Routine, bool> match)
		{
			foreach (var r in routines.Where(match).ToList()) { r.done = true; routines.Remove(r); }
		}

		// ---- scenes ----
		internal static AsyncOperation RequestLoad(string name)
		{
			// The request is only queued, and the scene is built when Step reaches its end;
			// progress reads 0.9 from the moment of the request, whereas Unity loads over later
			// frames and starts progress at zero.
			var op = new AsyncOperation { progress = 0.9f };
			loadQueue.Add((name, op));
			return op;
		}
		static void DoLoad(string name, AsyncOperation op)
		{
			int idx = sceneNames.IndexOf(name);
			if (idx < 0) Debug.LogError("no builder for scene " + name);
			else
			{
				foreach (var g in RootObjects.Where(g => !g.dontDestroy)) DestroyNow(g);
				loadedLevelName = name;
				var prev = (scope, deferred);
				scope = Scope.Builder;
				deferred = new List<GameObject>();
				try { builders[name](); }
				catch (Exception e) { Debug.LogException(e); }
				var built = deferred;
				(scope, deferred) = prev;
				foreach (var g in built) g.pending = false;
				foreach (var g in built)
					foreach (var b in g.comps.OfType<Behaviour>().ToList()) RefreshBehaviour(b);
				// The index passed is the scene's place in the order of RegisterScene calls,
				// counting from zero, standing in for the build-settings index that Unity passes
				// to OnLevelWasLoaded.
				CallAll("OnLevelWasLoaded", idx, false);
			}
			if (op != null) { op.progress = 1f; op.isDone = true; }
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 p, Quaternion r)? place)
		{
			if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original.CloneAsset();
			var map = new Dictionary<Object, Object>();
			var made = new List<GameObject>();
			GameObject Build(GameObject s, Transform p)
			{
				var g = new GameObject(s.name, s.transform.GetType(), s.activeSelf) { hideFlags = s.hideFlags };
				map[s] = g;
				map[s.transform] = g.transform;
				made.Add(g);
				if (p != null) { g.transform.parentT = p; p.children.Add(g.transform); }
				foreach (var c in s.comps)
				{
					if (c is Transform) continue;
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(n);
					if (n is Behaviour b) behaviours.Add(b);
					map[c] = n;
				}
				foreach (var ch in s.transform.children) Build(ch.gameObject, g.transform);
				return g;
			}
			var root = Build(src, null);
			foreach (var kv in map) if (kv.Key is Component sc) CopyFields(sc, kv.Value, typeof(Component), map, 0);
			root.name = src.name + "(Clone)";
			var rt = root.transform;
			if (parent != null) { rt.parentT = parent; parent.children.Add(rt); }
			if (place != null) { rt.position = place.Value.p; rt.rotation = place.Value.r; }
			else if (parent != null && worldStays) { rt.position = src.transform.position; rt.rotation = src.transform.rotation; }
			if (scope == Scope.Runtime) Refresh(root);
			return original is GameObject ? root : map[original];
		}

		static void CopyFields(object src, object dst, Type stop, Dictionary<Object, Object> map, int depth)
		{
			for (var t = src.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}
		static bool IsEngine(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (IsEngine(f.DeclaringType)) return true;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && SerializableType(f.FieldType, true);
		}
		static bool SerializableType(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && SerializableType(t.GetGenericArguments()[0], false);
			if (t.IsInterface || t.IsAbstract || t.IsGenericType || (t.Namespace ?? "").StartsWith("System")) return false;
			return t.IsValueType && IsEngine(t) || t.IsDefined(typeof(SerializableAttribute), false);
		}
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string: return v;
				// Listeners added through AddListener are copied into the clone and remapped onto
				// cloned objects here, whereas Unity's Instantiate keeps only persistent listeners
				// and drops runtime ones.
				case UnityEventBase e: return e.Remap(map);
				case Array a:
					var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
					return na;
			}
			var t = v.GetType();
			if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var x in l) nl.Add(CopyValue(x, map, depth));
				return nl;
			}
			// Past seven nested levels the clone is handed the very same plain-class instance as
			// the original, whereas Unity's serializer never shares such an instance between an
			// original and its clone.
			if (t.IsPrimitive || t.IsEnum || IsEngine(t) || !SerializableType(t, false) || depth > 7) return v;
			var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, n, typeof(object), map, depth + 1);
			return n;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal Engine.Routine routine; }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
