using UnityEngine;
using System;

namespace Connect4 {
	public class TweenScaleDialog : MonoBehaviour {

		[SerializeField]
		protected Vector3 showPos; // hidePos is not needed as both tweens will be from and to this vector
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


		/// <summary>
		/// Set up in Start, which runs only once the object is active. Until then rect is null, and
		/// ShowDialog needs it.
		/// </summary>
		protected virtual void Start() {
			rect = GetComponent<RectTransform>();

			rect.localPosition = showPos;

			gameObject.SetActive(false);
		}


		public virtual void ShowDialog(Action callback = null) {
			gameObject.SetActive(true);

			// hide it before scaling up
			rect.localScale = Vector3.zero;

			// Scales uniformly from zero to one. showPos is never tweened.
			Go.addTween(new GoTween(rect, showTime, new GoTweenConfig()
				.scale(1f).setEaseType(showEaseType))
				.setCompleteHandler((result) => {
					if (callback != null) {
						callback();
					}
				})
			);
		}


		public virtual void HideDialog(Action callback = null) {
			Go.addTween(new GoTween(rect, hideTime, new GoTweenConfig()
				.scale(0f).setEaseType(hideEaseType))
				.setCompleteHandler((result) => {
					// Deactivated at scale zero, before the callback runs.
					gameObject.SetActive(false);
					if (callback != null) {
						callback();
					}
				})
			);
		}
	}
}
