/*
 * Lets the player pick counter sprites by dragging them from a sliding list onto the player and AI
 * counter slots, and on Okay saves those slots' textures to the same image files that Start loads.
 * Each OnEnable rebuilds the list (owned counters first, then the default counters, then ten
 * locked placeholders) and attaches button and drag listeners, which OnDisable removes again. A
 * single shared drag image follows the pointer while a counter is dragged. OnDrop copies the
 * dragged object's sprite onto the first child of the drop target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

namespace Connect4
{
	public class ChooseCounterDialog : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake so the static Show can reach the dialog; a later instance would replace it.
		/// </summary>
		public static ChooseCounterDialog instance;

		[SerializeField]
		TweenDialog tweenDialog;
		public DraggableCounter[] defaultCounters;

		[SerializeField]
		Sprite lockedCounter;

		LayoutGroup counterHolder;
		Button nextButton;
		Button prevButton;
		Button okayButton;
		Button cancelButton;

		/// <summary>
		/// Refilled in OnEnable after the list is rebuilt; OnDisable uses it to remove the drag
		/// listeners added there.
		/// </summary>
		DraggableCounter[] counters;
		Image dragCounter;
		Image playerCounter;
		Image aiCounter;

		/// <summary>
		/// Counts the 128-unit steps the list has moved left; OnEnable uses it to move the list
		/// back to its start.
		/// </summary>
		int counterHolderPos = 0;

		private void Awake()
		{
			instance = this;

			counterHolder = GetComponentInChildren<LayoutGroup>();
			nextButton = transform.FindAnyChild<Button>("NextButton");
			prevButton = transform.FindAnyChild<Button>("PrevButton");
			okayButton = transform.FindAnyChild<Button>("OkayButton");
			cancelButton = transform.FindAnyChild<Button>("CancelButton");
			counters = GetComponentsInChildren<DraggableCounter>();
			dragCounter = transform.FindAnyChild<Image>("DragCounter");
			playerCounter = transform.FindAnyChild<Image>("PlayerCounter");
			aiCounter = transform.FindAnyChild<Image>("AiCounter");
			dragCounter.gameObject.SetActive(false);
		}
		private void Start()
		{
			ImageManager.LoadImageNoCache("playerCounter.png", (spr) =>
			{
				if (spr != null)
					playerCounter.sprite = spr;
			});
			ImageManager.LoadImageNoCache("aiCounter.png", (spr) =>
			{
				if (spr != null)
					aiCounter.sprite = spr;
			});

			// The dialog starts hidden, and the previous button is off because the list begins at
			// its first position.
			gameObject.SetActive(false);
			this.prevButton.interactable = false;
		}

		private void OnEnable()
		{
			// Old items go first so that GetComponentsInChildren below sees only the newly added
			// counters.
			ClearCounters();

			// the list starts again at its first position, moved back there with its buttons
			counterHolder.transform.localPosition -= Vector3.left * 128 * counterHolderPos;
			counterHolderPos = 0;
			prevButton.interactable = false;
			nextButton.interactable = true;

			var ownedCounters = DLCManager.instance.GetOwnedCounters();
			foreach(var ownedCounter in ownedCounters)
			{
				// Each owned counter is a copy of the first default counter with its sprite
				// swapped, so defaultCounters must not be empty.
				AddCounter(defaultCounters[0]).image.sprite = ownedCounter;
			}

			foreach (var c in defaultCounters)
			{
				AddCounter(c);
			}

			// The ten placeholders are half-transparent copies that show the locked sprite, and
			// each has its DraggableCounter destroyed so it cannot be dragged.
			for (int i = 0; i < 10; i++)
			{
				var lockedCounter = AddCounter(defaultCounters[0]);
				lockedCounter.image.sprite = this.lockedCounter;
				var c = lockedCounter.image.color;
				c.a = 0.5f;
				lockedCounter.image.color = c;
				Destroy(lockedCounter.GetComponent<DraggableCounter>());
			}
			counters = GetComponentsInChildren<DraggableCounter>();
			foreach (var counter in counters)
			{
				counter.onBeginDrag.AddListener((eventData, image) =>
				{
					BeginDrag(eventData, image);
				});
				counter.onDrag.AddListener((eventData) =>
				{
					Drag(eventData);
				});
				counter.onEndDrag.AddListener((eventData) =>
				{
					EndDrag(eventData);
				});
			}

			// Listeners are added on every enable, which is why OnDisable removes all of them;
			// otherwise each showing would stack another copy.
			nextButton.onClick.AddListener(() =>
			{
				StartCoroutine(MoveCounterHolder(1, nextButton));
			});
			prevButton.onClick.AddListener(() =>
			{
				StartCoroutine(MoveCounterHolder(-1, prevButton));
			});
			okayButton.onClick.AddListener(() =>
			{
				ImageManager.SaveImage((Texture2D)playerCounter.mainTexture, "playerCounter.png");
				ImageManager.SaveImage((Texture2D)aiCounter.mainTexture, "aiCounter.png");

				GetComponent<TweenDialog>().HideDialog();
			});
			cancelButton.onClick.AddListener(() =>
			{
				GetComponent<TweenDialog>().HideDialog();
			});

			var storeButton = transform.FindAnyChild<Button>("StoreButton");
			storeButton.onClick.AddListener(() =>
			{
				// After the store closes, Refresh rebuilds the list so that newly owned counters
				// appear.
				Store.instance.Show(() =>
				{
					Refresh();
				});
			});
		}

		private void OnDisable()
		{

			nextButton.onClick.RemoveAllListeners();
			prevButton.onClick.RemoveAllListeners();

			foreach (var counter in counters)
			{
				counter.onBeginDrag.RemoveAllListeners();
				counter.onDrag.RemoveAllListeners();
				counter.onEndDrag.RemoveAllListeners();
			}
			okayButton.onClick.RemoveAllListeners();
			cancelButton.onClick.RemoveAllListeners();
			transform.FindAnyChild<Button>("StoreButton").onClick.RemoveAllListeners();
		}

		public static void Show()
		{
			instance.tweenDialog.ShowDialog();
		}

		/// <summary>
		/// Slides the list one 128-unit step over a quarter second, keeping the pressed button
		/// disabled until the move ends so it cannot be pressed again mid-move.
		/// </summary>
		private IEnumerator MoveCounterHolder(int direction, Button button)
		{
			float speed = 0.25f;

			button.interactable = false;
			RectTransform rect = counterHolder.GetComponent<RectTransform>();
			rect.localPositionTo(speed, rect.localPosition + Vector3.left * 128 * direction);
			yield return Yield.GetWaitForSeconds(speed);
			button.interactable = true;

			counterHolderPos += direction;
			// For example, with 25 counters CeilToInt(25 / 2f) is 13, so next stays enabled while
			// the position is below 10, and prev is enabled once the position is above 0.
			prevButton.interactable = counterHolderPos > 0;
			nextButton.interactable = counterHolderPos < Mathf.CeilToInt(counters.Length / 2f) - 3; //there will always be a minimum of one full row, but it could be 1.5 if there's a partial bottom row
		}

		/// <summary>
		/// Shows the shared drag image at the pointer with the dragged counter's sprite; Drag keeps
		/// it under the pointer and EndDrag hides it.
		/// </summary>
		private void BeginDrag(PointerEventData eventData, Image image)
		{
			dragCounter.gameObject.SetActive(true);
			dragCounter.transform.position = eventData.position;
			dragCounter.sprite = image.sprite;
		}

		private void Drag(PointerEventData eventData)
		{
			dragCounter.transform.position = eventData.position;
		}

		private void EndDrag(PointerEventData eventData)
		{
			dragCounter.gameObject.SetActive(false);
		}

		public void OnDrop(Transform sender, PointerEventData eventData)
		{
			sender.GetChild(0).GetComponent<Image>().sprite = eventData.pointerDrag.GetComponent<Image>().sprite;
		}

		/// <summary>
		/// Each child is unparented before DestroyImmediate so childCount drops at once and the
		/// loop ends; taking child 0 each time avoids shifting indexes.
		/// </summary>
		void ClearCounters()
		{
			while (counterHolder.transform.childCount > 0)
			{
				Transform c = counterHolder.transform.GetChild(0);
				c.SetParent(null);
				DestroyImmediate(c.gameObject);
			}
		}

		/// <summary>
		/// Passing false to SetParent keeps the copy's local layout values instead of its world
		/// position, so the holder's layout places it.
		/// </summary>
		DraggableCounter AddCounter(DraggableCounter original)
		{
			var u = Instantiate(original);
			u.transform.SetParent(counterHolder.transform, false);
			return u;
		}

		/// <summary>
		/// Rebuilds the list in place. OnDisable must run first to drop the old listeners before
		/// OnEnable adds fresh ones.
		/// </summary>
		public void Refresh()
		{
			OnDisable();
			OnEnable();
		}
	}
}
