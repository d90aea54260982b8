/*
 * Shared game-over dialog. Subclasses set gold and numStars before calling ShowDialog, which
 * resets any child stars, fills the DialogGameDetails on this object and tweens in. The stars
 * animate once the show tween finishes. Continue reports yes and the optional undo button reports
 * no, each after the hide tween.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Connect4
{
	public abstract class GameOverDialog : MonoBehaviour 
	{
		[SerializeField] TweenDialog tweenDialog;

		Button continueButton;
		// this can be null
		public UndoButton undoButton;

		System.Action<DialogResult> hiddenCallback;

		/// <summary>
		/// Read when the show tween finishes; passed to DoStars, so a value of 1 reveals two
		/// bursts.
		/// </summary>
		protected int numStars;

		void Awake()
		{
			continueButton = transform.FindAnyChild<Button>("ContinueButton");

			continueButton.onClick.AddListener(() => { tweenDialog.HideDialog(() => { hiddenCallback.Invoke(DialogResult.yes); }); });

			if(undoButton != null){undoButton.onClick.AddListener(() => { tweenDialog.HideDialog(() => { hiddenCallback.Invoke(DialogResult.no); }); });}
		}

		public virtual void ShowDialog(GameInfo info, System.Action<DialogResult> hiddenCallback = null)
		{
			// clear any stars in this dialog if needed
			DialogStars dialogStars = GetComponentInChildren<DialogStars>();
			if(dialogStars != null)
			{
				dialogStars.ResetStars();
			}

			this.hiddenCallback = hiddenCallback;

			GetComponent<DialogGameDetails>().DisplayDetails(info);

			tweenDialog.ShowDialog(() => 
				{	
					// animate the stars on this dialog if needed
					if(dialogStars != null)
					{
						dialogStars.DoStars(numStars, 0.25f);
					}
            	});	
		}
	}
}
