// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and the pointer data of
// its event system (UnityEngine.EventSystems). Nothing is drawn; the host sends the pointer events.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction listener in listeners.ToArray())
			{
				listener();
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic { }

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Outline : MonoBehaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance = new Vector2(1f, -1f);
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;

		public bool IsActive() { return isActiveAndEnabled; }

		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
	}

	public class Button : Selectable
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>A click invokes onClick while the button is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && interactable)
			{
				onClick.Invoke();
			}
		}

		public class ButtonClickedEvent : UnityEvent { }
	}
}
