using UnityEngine;
using UnityEngine.UI;

namespace Connect4
{
	public class LocationDetectionProgressDialog : MonoBehaviour 
	{
		[SerializeField] Image progressBar;
		float progress = 0;

		System.Action progressDoneCallback;

		public void Show (System.Action progressDoneCallback) 
		{
			gameObject.SetActive(true);
			progress = 0;

			// hide the success message
			transform.FindAnyChild<Text>("SuccessText").gameObject.SetActive(false);

			// This ticks every second, with the first tick immediate.
			InvokeRepeating("doProgress", 0f, 1f);

			this.progressDoneCallback = progressDoneCallback;
		}

		public void Hide()
		{
			// cancel the invoke if its running
			if(IsInvoking())
			{
				CancelInvoke("doProgress");
			}

			gameObject.SetActive(false);
		}

		void doProgress()
		{
			progressBar.fillAmount = progress;
			// Reaches 1 on the 16th tick, about 15 seconds in, so the callback fires then. The bar
			// is drawn one step behind.
			progress += 0.06666f;

			if(progress >= 1.0f)
			{
				// cancel the invoke
				CancelInvoke("doProgress");

				// call the progress done callback if there is one
				if(progressDoneCallback != null){progressDoneCallback();}
			}
		}

		public void Success()
		{
			// Stops the timed run so the callback does not fire after success.
			CancelInvoke("doProgress");
			progressBar.fillAmount = 1.0f;

			// show the success message
			transform.FindAnyChild<Text>("SuccessText").gameObject.SetActive(true);

			// The success message stays visible for two seconds, then the dialog hides.
			Invoke("Hide", 2.0f);
		}
	}
}
