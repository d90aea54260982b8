/*
 * Forwards the EventSystem's begin-drag, drag and end-drag callbacks on a UI element to three
 * inspector-assignable UnityEvents; begin-drag also passes the element's Image.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Connect4
{
	public class DraggableCounter : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public Image image;
		public DraggableCounterBeginDragEvent onBeginDrag;
		public DraggableCounterDragEvent onDrag;
		public DraggableCounterEndDragEvent onEndDrag;

		private void Awake()
		{
			image = GetComponent<Image>();
		}

		private void Start()
		{
		}

		/// <summary>
		/// Passes the Image taken in Awake along with the pointer data.
		/// </summary>
		public void OnBeginDrag(PointerEventData eventData)
		{
			onBeginDrag.Invoke(eventData, image);
		}

		public void OnDrag(PointerEventData eventData)
		{
			onDrag.Invoke(eventData);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			onEndDrag.Invoke(eventData);
		}
	}

	/// <summary>
	/// Concrete serializable subclasses let these generic UnityEvent types appear and be wired in
	/// the inspector.
	/// </summary>
	[System.Serializable]
	public class DraggableCounterBeginDragEvent : UnityEvent<PointerEventData, Image> { }
	[System.Serializable]
	public class DraggableCounterDragEvent : UnityEvent<PointerEventData> { }
	[System.Serializable]
	public class DraggableCounterEndDragEvent : UnityEvent<PointerEventData> { }
}
