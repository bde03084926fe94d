// Stand-in for the Unity engine: the UI components, their events and the pointer interfaces.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition, sizeDelta = new Vector2(100, 100), pivot = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Here the size is always sizeDelta, as this stub has no anchors; in Unity rect also
		/// widens with the spread between the anchors.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}

	public class Canvas : Behaviour { public int sortingOrder; }
	public class CanvasRenderer : Component
	{
		float alpha = 1f;
		public void SetAlpha(float a) { alpha = a; }
		public float GetAlpha() { return alpha; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		/// <summary>
		/// This stub searches the scene on every read; Unity instead returns the EventSystem it
		/// keeps as the current one.
		/// </summary>
		public static EventSystem current { get { return Object.FindObjectOfType<EventSystem>(); } }
	}
	public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
	public class PointerEventData : BaseEventData
	{
		public GameObject pointerPress, pointerEnter;
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class RawImage : MaskableGraphic { public Texture texture; }

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>
		/// Only interactable is checked here; Unity also ignores clicks with any button but the
		/// left one and clicks on an inactive button.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) { if (interactable) onClick.Invoke(); }
	}

	public class InputField : Selectable
	{
		public string text = "";
		bool activating;
		public bool isFocused { get; private set; }
		// As in Unity: the focus comes in the field's next LateUpdate, and Return ends the edit of a focused field.
		public void ActivateInputField() { activating = true; }
		public void DeactivateInputField() { activating = isFocused = false; }
		void Update() { if (isFocused && Input.GetKeyDown(KeyCode.Return)) DeactivateInputField(); }
		void LateUpdate() { if (activating) { activating = false; isFocused = true; } }
		void OnDisable() { DeactivateInputField(); }
	}

	public class Slider : Selectable
	{
		public float minValue, maxValue = 1f;
		float current;
		public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public float verticalNormalizedPosition;
	}

	public class RectOffset { public int left, right, top, bottom; }
	public class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); }
	/// <summary>
	/// Does nothing in this stub; in Unity it queues the layout under the given rect for
	/// rebuilding.
	/// </summary>
	public static class LayoutRebuilder { public static void MarkLayoutForRebuild(RectTransform rect) { } }
	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize = new Vector2(100, 100);
		public int constraintCount;
	}
}
