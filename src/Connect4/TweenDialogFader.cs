using UnityEngine;
using UnityEngine.UI;
using System;

namespace Connect4 {
	public class TweenDialogFader : TweenDialog {

		// this class differs from the base just in that the controlled rect, and the panel
		// rect - the one whose colour is controlled to darken the background, are different

		[SerializeField]
		private RectTransform tweenRect;

		[SerializeField]
		private RectTransform blockPanel;
		private Image blockPanelImage;

		// controls how fast the panel colour changes
		[SerializeField]
		private float panelDarkenTime = 1f;
		[SerializeField]
		private float panelClearTime = 0.35f;


		protected override void Awake() {
			// panel to receive mouse events for background gets moved to
			// parent's position - if this isn't done then clicks will not
			// be received.
			transform.GetComponent<RectTransform>().localPosition = Vector2.zero;

			// Replaces the base Awake instead of calling it. rect points at tweenRect, so the base
			// tweens move only the inner rect while this object stays at zero.
			rect = tweenRect;
			rect.localPosition = hidePos;

			if (disableOnAwake) {
				gameObject.SetActive(false);
			}

			blockPanelImage = blockPanel.GetComponent<Image>();
			// Starts clear so the first show fades in from transparent.
			blockPanelImage.color = Color.clear;
		}


		/// <summary>
		/// The darkening tween runs alongside the slide, and the callback waits only for the slide.
		/// 0.85 alpha black over panelDarkenTime.
		/// </summary>
		public override void ShowDialog(Action callback = null) {

			// darken background
			Go.addTween(new GoTween(blockPanelImage, panelDarkenTime, new GoTweenConfig().colorProp("color", new Color(0, 0, 0, 0.85f)).setEaseType(GoEaseType.Linear)));

			base.ShowDialog(callback);
		}
		

		public override void HideDialog(Action callback = null) {
			Go.addTween(new GoTween(blockPanelImage, panelClearTime, new GoTweenConfig().colorProp("color", Color.clear).setEaseType(GoEaseType.Linear)));
			// The base deactivates the object after hideTime. If panelClearTime is longer, the
			// fade is cut short.
			base.HideDialog(callback);
		}
	}
}
