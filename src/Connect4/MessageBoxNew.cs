/*
 * Shows a singleton text message dialog whose okay, cancel and auto-hide behaviour is chosen with
 * a flags value. Awake stores the instance and wires the buttons, and Start hides the object. Each
 * Show replaces the stored callback, so only the latest caller is notified. Auto-hide runs through
 * the cancel button's listener.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

namespace Connect4{

public class MessageBoxNew : MonoBehaviour
{
	TextMeshProUGUI messageText;

	float autoHidePeriod = 3f;
	float _overrideAutoHidePeriod = 0f;

	Button okayButton;
	Button cancelButton;

	Action<DialogResult> callback;

	public static MessageBoxNew instance;

	/// <summary>
	/// Values combine bitwise; for example, button_okay | auto_hide is 5, which shows only Okay and
	/// closes the dialog on its own.
	/// </summary>
	[System.Flags]
	public enum Options{
		buttons_none	= 0,
		button_okay		= 1,
		button_cancel	= 2,
		auto_hide		= 4
	}

	void Awake()
	{
		messageText = transform.FindAnyChild<TextMeshProUGUI>("MessageText");

		instance = this;
		okayButton = transform.FindAnyChild<Button>("OkayButton");
		okayButton.onClick.AddListener(
			delegate
			{
				// CancelInvoke with no argument clears every pending Invoke on this behaviour, not
				// only AutoHide.
				if(IsInvoking("AutoHide"))
					CancelInvoke();

				GetComponent<TweenDialog>().HideDialog(
					delegate 
					{
						if(callback != null)
							callback(DialogResult.yes);
					}
				);
			}
		);

		cancelButton = transform.FindAnyChild<Button>("CancelButton");
		cancelButton.onClick.AddListener(
			delegate
			{
				if(IsInvoking("AutoHide"))
					CancelInvoke();

				GetComponent<TweenDialog>().HideDialog(
					delegate 
					{
						if(callback != null)
							callback(DialogResult.no);
					}
				);
			}
		);
	}

	void Start()
	{
		// Awake has already set instance, so other code can call Show while the dialog starts out
		// hidden.
		gameObject.SetActive(false);
	}

	public void Show(string message)
	{
		Show(message, Options.button_okay | Options.button_cancel, null);
	}

	public void ShowConnectionErrorMessage()
	{
		Show("<sprite=\"cross\" index=0>\n\n\n\n\nError connecting to server, some game functions may not be available." + 
			"\n\nCheck your internet connection, or try restarting your device."
		, Options.button_okay);

		if(GameSparksManager.instance != null)
			GameSparksManager.instance.SetStatusText("Error connecting to server!", 5f);
	}

	public void Show(string message, Options options)
	{
		Show(message, options, null);
	}

	public void Show(string message, Action<DialogResult> callback)
	{
		Show(message, Options.button_okay | Options.button_cancel, callback);
	}

	public void Show(string message, Options options, Action<DialogResult> callback)
	{
		this.callback = callback;
		messageText.text = message.Replace("\n", System.Environment.NewLine);
		// Moving to the last sibling makes the dialog draw after its siblings.
		transform.SetAsLastSibling(); 							//always display on top of all other current canvases

		okayButton.gameObject.SetActive((options & Options.button_okay) == Options.button_okay);
		cancelButton.gameObject.SetActive((options & Options.button_cancel) == Options.button_cancel);
		GetComponent<TweenDialog>().ShowDialog();
		if((options & Options.auto_hide) == Options.auto_hide)
		{
			// An override greater than zero applies to this message only and is reset straight
			// away; for example, an override of 5 waits 5 seconds and the next auto-hide waits the
			// default 3.
			Invoke("AutoHide", _overrideAutoHidePeriod > 0 ? _overrideAutoHidePeriod : autoHidePeriod);
			_overrideAutoHidePeriod = 0;
		}
	}

	void AutoHide()
	{
		// UnityEvent.Invoke runs the listeners even while the cancel button is hidden, so an
		// auto-hidden message reports DialogResult.no.
		cancelButton.onClick.Invoke();
	}

	public void SetOverrideAutoHidePeriod(float period)
	{
		_overrideAutoHidePeriod = period;
	}

	public void ClearOverrideAutoHidePeriod()
	{
		_overrideAutoHidePeriod = 0;
	}
}
}
