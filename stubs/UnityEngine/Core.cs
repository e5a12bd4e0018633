// Stand-in for UnityEngine's object model: Object (fake null, Destroy, Instantiate), GameObject, Component, Transform, RectTransform, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1 }

	public class Object
	{
		static int nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] int id = ++nextId;
		[NonSerialized] string objName = "";
		public HideFlags hideFlags { get; set; }
		public virtual string name { get => objName; set => objName = value; }
		internal Object CloneAsset() { var o = (Object)MemberwiseClone(); o.id = ++nextId; o.objName = objName + "(Clone)"; return o; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
		public override int GetHashCode() => id;

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go == null) return;
			if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			go.dontDestroy = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, false, (position, rotation));
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, false, (position, rotation));

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.SceneObjects().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.comps.Cast<Object>().Prepend(g)).OfType<T>().Where(o => !(o is Behaviour b) || b.enabled).ToArray();
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool inScene, pending, dontDestroy, dying;
		[NonSerialized] bool active = true;
		[NonSerialized] Transform tr;

		public GameObject(string name) : this(name, typeof(Transform)) { }
		internal GameObject(string name, Type transformType, bool active = true)
		{
			this.name = name;
			this.active = active;
			Engine.Register(this);
			tr = (Transform)Activator.CreateInstance(transformType, true);
			Attach(tr);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Refresh(this);
		}

		internal void Attach(Component c) { c.go = this; comps.Add(c); }

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(tr is RectTransform)) ReplaceTransform(new RectTransform());
				return tr;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Added(c);
			return c;
		}
		void ReplaceTransform(Transform n)
		{
			n.go = this;
			n.CopyFrom(tr);
			comps[comps.IndexOf(tr)] = n;
			tr.destroyed = true;
			tr = n;
		}

		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			void Walk(GameObject g)
			{
				if (!includeInactive && !g.activeInHierarchy) return;
				list.AddRange(g.comps.OfType<T>());
				foreach (var c in g.tr.children) Walk(c.gameObject);
			}
			Walk(this);
			return list.ToArray();
		}

		// Unity's GameObject.Find: active objects only; "/A/B" from a root, "A/B" any path ending so.
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			var parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			foreach (var g in Engine.SceneObjects())
			{
				if (g.name != parts[^1] || !g.activeInHierarchy) continue;
				var t = g.tr;
				int i = parts.Length - 1;
				for (; i > 0; i--)
				{
					t = t.parent;
					if (t == null || t.name != parts[i - 1]) break;
				}
				if (i == 0 && (!rooted || t.parent == null)) return g;
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;

		internal virtual void CopyFrom(Transform o)
		{
			lp = o.lp; lr = o.lr; ls = o.ls;
			parentT = o.parentT;
			children = o.children;
			foreach (var c in children) c.parentT = this;
			if (parentT != null) parentT.children[parentT.children.IndexOf(o)] = this;
		}

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				var ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Engine.Refresh(go);
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
		public Vector3 position
		{
			get => parentT == null ? lp : parentT.TransformPoint(lp);
			set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? lr : parentT.rotation * lr;
			set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		List<Transform> Siblings => parentT != null ? parentT.children : null;
		public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? Engine.SceneObjects().Where(g => g.transform.parentT == null).ToList().IndexOf(go);
		public void SetSiblingIndex(int index)
		{
			var s = Siblings;
			// A root object keeps its place here, where Unity would move it among the scene's root
			// objects.
			if (s == null) return;
			s.Remove(this);
			s.Insert(Mathf.Clamp(index, 0, s.Count), this);
		}
	}

	public sealed class RectTransform : Transform
	{
		Vector2 size = new Vector2(100, 100);
		Vector2 aMin = new Vector2(0.5f, 0.5f), aMax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f);

		internal override void CopyFrom(Transform o)
		{
			base.CopyFrom(o);
			if (o is RectTransform r) { size = r.size; aMin = r.aMin; aMax = r.aMax; piv = r.piv; }
		}
		public Vector2 sizeDelta { get => size; set => size = value; }
		public Vector2 anchorMin { get => aMin; set => aMin = value; }
		public Vector2 anchorMax { get => aMax; set => aMax = value; }
		public Vector2 pivot { get => piv; set => piv = value; }
		/// <summary>
		/// Takes sizeDelta as the whole size whatever the anchors. In Unity, sizeDelta is added to
		/// the span the anchors cover in the parent, so stretched anchors give another size there.
		/// </summary>
		public Rect rect => new Rect(-piv.x * size.x, -piv.y * size.y, size.x, size.y);
	}

	public class Behaviour : Component
	{
		bool en = true;
		[NonSerialized] internal bool awoken, onEnabled, started;
		public bool enabled
		{
			get => en;
			set { if (en == value) return; en = value; Engine.RefreshBehaviour(this); }
		}
		public bool isActiveAndEnabled => onEnabled;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
	}
}
