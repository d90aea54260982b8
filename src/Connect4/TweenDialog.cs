/*
 * Slides a UI panel between a hidden and a shown local position using Go tweens. Awake parks it at
 * hidePos and by default deactivates it. ShowDialog activates it, optionally brings it to the
 * front and tweens it to showPos, calling the callback when the tween ends.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

namespace Connect4 {
	public class TweenDialog : MonoBehaviour {

		[SerializeField]
		protected Vector3 showPos;
		[SerializeField]
		protected Vector3 hidePos;
		protected RectTransform rect;


		// time in seconds tween will take.
		[SerializeField]
		protected float showTime = 0.75f;
		[SerializeField]
		protected float hideTime = 0.35f;

		// various ease types to make tweens more interesting
		[SerializeField]
		protected GoEaseType showEaseType = GoEaseType.BounceOut;
		[SerializeField]
		protected GoEaseType hideEaseType = GoEaseType.BackIn;

		[SerializeField]
		protected bool disableOnAwake = true;

		[SerializeField]
		private bool bringToFront = true;


		protected virtual void Awake() {
			rect = GetComponent<RectTransform>();

			// Subclasses that override Awake must set rect themselves, since ShowDialog and
			// HideDialog tween it.
			rect.localPosition = hidePos;

			if (disableOnAwake) {
				gameObject.SetActive(false);
			}
		}


		public virtual void ShowDialog(Action callback = null) {

			if (bringToFront) {
				transform.SetAsLastSibling();
			}

			gameObject.SetActive(true);
			Go.addTween(new GoTween(rect, showTime, new GoTweenConfig()
				.localPosition(showPos).setEaseType(showEaseType))
				.setCompleteHandler((result) => {
					if (callback != null) {
						callback();
					}
				})
			);

		}

		public virtual void HideDialog(Action callback = null) {
			Go.addTween(new GoTween(rect, hideTime, new GoTweenConfig()
				.localPosition(hidePos).setEaseType(hideEaseType))
				.setCompleteHandler((result) => {
					// The object is deactivated before the callback runs, so the callback sees the
					// dialog already inactive.
					gameObject.SetActive(false);
					if (callback != null) {
						callback();
					}
				})
			);
		}
	}
}
