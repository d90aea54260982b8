/*
 * Wraps a TweenDialog as a progress dialog: Awake makes its Panel image transparent, ShowDialog
 * brings the HUD to the front before showing, and ShowProgress sets the Bar image's fill amount,
 * finding the bar once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Connect4
{
	public class CalculateAIResultsProgressDialog : MonoBehaviour
	{
		Image bar;

		private void Awake()
		{
			transform.FindAnyChild<Image>("Panel").color = Color.clear;
		}

		public void ShowDialog()
		{
			GameHUD.BringToFront();
			GetComponent<TweenDialog>().ShowDialog();
		}

		public void HideDialog()
		{
			GetComponent<TweenDialog>().HideDialog();
		}

		public void ShowProgress(float progress)
		{
			if (bar == null)
			{
				bar = transform.FindAnyChild<Image>("Bar");
			}

			bar.fillAmount = progress;
		}
	}
}
