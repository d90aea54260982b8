/*
 * A standalone variant of the sliding dialog that can also darken an optional background panel.
 * Awake always starts it hidden and inactive, using its own RectTransform when no tweenRect is
 * assigned. ShowDialog slides it in and fades the panel to 85% opaque black over one second.
 * HideDialog clears the panel and slides out over hideTime, deactivating the object before the
 * callback runs.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

namespace Connect4 {
	public class TweenDialogTest : MonoBehaviour {

		[SerializeField]
		private Vector3 showPos;
		[SerializeField]
		private Vector3 hidePos;
		[SerializeField]
		private RectTransform tweenRect;

		[SerializeField]
		private RectTransform blockPanel;
		private Image blockPanelImage;

		// time in seconds tween will take.
		[SerializeField]
		private float showTime = 0.75f;
		[SerializeField]
		private float hideTime = 0.35f;

		// various ease types to make tweens more interesting
		[SerializeField]
		private GoEaseType showEaseType = GoEaseType.BounceOut;
		[SerializeField]
		private GoEaseType hideEaseType = GoEaseType.BackIn;


		private void Awake() {
			// panel to receive mouse events for background gets moved to
			// parent's position - if this isn't done then clicks will not
			// be received.
			transform.GetComponent<RectTransform>().localPosition = Vector2.zero;

			if (tweenRect == null) {
				tweenRect = transform.GetComponent<RectTransform>();
			}

			tweenRect.localPosition = hidePos;

			// darkening the background
			if (blockPanel != null) {
				// blockPanelImage is set only when blockPanel exists, which is why every later use
				// checks blockPanel first.
				blockPanelImage = blockPanel.GetComponent<Image>();
				blockPanelImage.color = Color.clear;
			}

			gameObject.SetActive(false);
		}


		public void ShowDialog(Action callback = null) {
			gameObject.SetActive(true);
			Go.addTween(new GoTween(tweenRect, showTime, new GoTweenConfig()
				.localPosition(showPos).setEaseType(showEaseType))
				.setCompleteHandler((result) => {
					if (callback != null) {
						callback();
					}
				})
			);

			// darken background
			if (blockPanel != null) {
				// The darkening runs alongside the slide and has no completion handler, so the
				// callback depends only on the slide.
				Go.addTween(new GoTween(blockPanelImage, 1f, new GoTweenConfig().colorProp("color", new Color(0, 0, 0, 0.85f)).setEaseType(GoEaseType.Linear)));
			}

		}

		public void HideDialog(Action callback = null) {
			if (blockPanel != null) {
				Go.addTween(new GoTween(blockPanelImage, hideTime, new GoTweenConfig().colorProp("color", Color.clear).setEaseType(GoEaseType.Linear)));
			}
			Go.addTween(new GoTween(tweenRect, hideTime, new GoTweenConfig()
				.localPosition(hidePos).setEaseType(hideEaseType))
				.setCompleteHandler((result) => {
					gameObject.SetActive(false);
					if (callback != null) {
						callback();
					}
				})
			);
		}
	}
}
