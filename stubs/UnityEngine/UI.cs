// Stand-in for Unity UI: UnityEngine.Events (UnityEvent), UnityEngine.UI (Text, Image, Button, Toggle, GridLayoutGroup), Canvas, CanvasGroup, RectTransformUtility and UnityEngine.EventSystems.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal List<Delegate> calls = new List<Delegate>();
		// Listeners aimed at objects of a cloned tree (directly or through a lambda's captures) follow the clone, as persistent listeners do.
		internal UnityEventBase Remap(Dictionary<Object, Object> map)
		{
			var e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			e.calls = calls.Select(d => Remap(d, map, 0)).ToList();
			return e;
		}
		static Delegate Remap(Delegate d, Dictionary<Object, Object> map, int depth)
		{
			if (d.Target is Object o) return map.TryGetValue(o, out var m) ? Delegate.CreateDelegate(d.GetType(), m, d.Method) : d;
			var t = d.Target?.GetType();
			if (t == null || depth > 4 || !t.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)) return d;
			var copy = typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(d.Target, null);
			bool changed = false;
			foreach (var f in t.GetFields())
			{
				object v = f.GetValue(copy), n = v is Object x && map.TryGetValue(x, out var m) ? m : v is Delegate sub ? Remap(sub, map, depth + 1) : v;
				if (!ReferenceEquals(n, v)) { f.SetValue(copy, n); changed = true; }
			}
			return changed ? Delegate.CreateDelegate(d.GetType(), copy, d.Method) : d;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (UnityAction a in calls.ToList()) a(); }
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToList()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }

	public class UIBehaviour : MonoBehaviour
	{
		public bool IsActive() => isActiveAndEnabled;
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		void OnEnable() { if (current == null) current = this; }
		void OnDisable() { if (current == this) current = null; }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}
}

namespace UnityEngine
{
	public enum FontStyle { Normal }

	public sealed class Canvas : Behaviour { }

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
	}

	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			// Always returns true and maps through the camera's flat one-unit-per-pixel offset,
			// whereas Unity casts a ray from the camera onto the rectangle's plane and returns
			// false when that ray misses it.
			localPoint = rect.InverseTransformPoint(Camera.ScreenToWorld(cam, screenPoint));
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public FontStyle fontStyle;

		// No wrapping: widest line (0.6 em per ASCII / half-width char, 1 em otherwise) by lines * 1.2 em.
		public float preferredWidth => string.IsNullOrEmpty(text) ? 0 :
			text.Split('\n').Max(l => l.Sum(c => c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F) ? 0.6f : 1f)) * fontSize;
		public float preferredHeight => string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length * fontSize * 1.2f;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		/// <summary>
		/// Reads only the interactable field, whereas Unity's version also returns false when a
		/// parent CanvasGroup disallows interaction.
		/// </summary>
		public bool IsInteractable() => interactable;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on = true;
		public bool isOn
		{
			get => on;
			set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
		}
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public enum Constraint { Flexible, FixedColumnCount }
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing;
		public Constraint constraint;
		public int constraintCount = 2;

		int Count => transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
		int Columns => constraint == Constraint.FixedColumnCount ? constraintCount
			: Math.Max(1, (int)((rectTransform.sizeDelta.x + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
		RectTransform rectTransform => transform as RectTransform;
		/// <summary>
		/// Worked out on every read with no padding, whereas Unity's layout group computes it
		/// during layout rebuilds and includes its padding.
		/// </summary>
		public float preferredHeight
		{
			get
			{
				int rows = (Count + Columns - 1) / Columns;
				return rows == 0 ? 0 : rows * cellSize.y + (rows - 1) * spacing.y;
			}
		}
	}
}
