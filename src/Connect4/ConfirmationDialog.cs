/*
 * Yes/no dialog. Awake wires both buttons to hide the tweened dialog first and only then pass the
 * matching DialogResult to the handler stored by the latest ShowDialog call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Connect4
{
	public class ConfirmationDialog : MonoBehaviour
	{
		[SerializeField] TweenDialog tweenDialog;

		Action<DialogResult> closedHandler;

		Button yesButton;
		Button noButton;

		/// <summary>
		/// Replaces the serialized tweenDialog with the TweenDialog on this same object.
		/// </summary>
		void Awake()
		{
			tweenDialog = GetComponent<TweenDialog>();

			yesButton = transform.FindAnyChild<Button>("YesButton");
			noButton = transform.FindAnyChild<Button>("NoButton");

			noButton.onClick.AddListener(() => { tweenDialog.HideDialog(() => { closedHandler.Invoke(DialogResult.no); }); });
			yesButton.onClick.AddListener(() => { tweenDialog.HideDialog(() => { closedHandler.Invoke(DialogResult.yes); }); });
		}

		public void ShowDialog(Action<DialogResult> closedHandler)
		{
			this.closedHandler = closedHandler;

			tweenDialog.ShowDialog();
		}
	}
}
