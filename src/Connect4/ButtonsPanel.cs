using UnityEngine;
using UnityEngine.UI;

namespace Connect4
{
	public class ButtonsPanel : MonoBehaviour
	{
		/// <summary>
		/// Subclasses need to override this method instead of using Awake
		/// </summary>
		protected virtual void Awake()
		{
			// An override that skips base.Awake leaves the close button unwired; TweenScaleDialog
			// must be on this object.
			transform.FindAnyChild<Button>("CloseButton").onClick.AddListener(() =>
			{
				GetComponent<TweenScaleDialog>().HideDialog();
			});
		}
	}
}
