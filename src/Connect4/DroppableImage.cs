/*
 * Drop target that tints its Image while a drag hovers over it. It restores the colour read in
 * Awake on exit or drop, and raises onDrop with its own transform and the pointer data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Connect4
{
	public class DroppableImage : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
	{
		private Image image;
		Color defaultColour;
		[SerializeField] Color highLightColour = Color.red;
		public DroppableImageDropEvent onDrop;

		private void Awake()
		{
			image = GetComponent<Image>();
			defaultColour = image.color;
		}

		public void OnDrop(PointerEventData eventData)
		{
			image.color = defaultColour;
			onDrop.Invoke(transform, eventData);
		}
		public void OnPointerEnter(PointerEventData eventData)
		{
			// A plain hover without a drag leaves the colour unchanged.
			if (eventData.dragging)
			{
				image.color = highLightColour;
			}
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			image.color = defaultColour;
		}


	}

	[System.Serializable]
	public class DroppableImageDropEvent : UnityEvent<Transform, PointerEventData> { }
}
