/*
 * Shows a modal dialog with a title, a body built from caller-supplied GameObjects and one or two
 * buttons, then reports the closing choice through a callback. The first show wires up the child
 * components and button listeners, and later shows reuse them. Each show clears the previous body
 * before adding new items. The callback runs only after the hide tween completes. Auto-dismiss is
 * scheduled with Invoke and is cancelled when a button is pressed or another message is shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Connect4{

public class MessageBox : MonoBehaviour {
	[SerializeField]
	TweenDialog tweenDialog;
	Text title;
	VerticalLayoutGroup container;
	[SerializeField]
	Text textPrefab;
	[SerializeField]
	Image imagePrefab;
	[SerializeField]
	Sprite[] stdImages;

	Action<DialogResult> closedCallback;
	Button okButton, cancelButton;

	void Init(){
		tweenDialog = GetComponent<TweenDialog>();
		title = transform.FindAnyChild<Text>("TitleText");
		container = GetComponentInChildren<VerticalLayoutGroup>();
		okButton = transform.FindAnyChild<Button>("OkayButton");
		cancelButton = transform.FindAnyChild<Button>("CancelButton");
		okButton.onClick.AddListener(delegate{
			// IsInvoking with no argument is true if any Invoke is pending on this behaviour, so a
			// pending auto-dismiss is cancelled before the manual hide.
			if(IsInvoking())
				CancelInvoke("Hide");
			tweenDialog.HideDialog(delegate{
				if(closedCallback != null)
					closedCallback(DialogResult.yes);
			});
		});
		cancelButton.onClick.AddListener(delegate{
			if(IsInvoking())
				CancelInvoke("Hide");
			tweenDialog.HideDialog(delegate{
				if(closedCallback != null)
					closedCallback(DialogResult.no);
			});
		});
	}

	public void ShowYesNoDialog(string title, int titleFontSize, Action<DialogResult> closedCallback, params GameObject[] items){
		ShowDialog(title, titleFontSize, false, closedCallback, items);
		cancelButton.gameObject.SetActive(true);
	}

	public void ShowMessage(string title, int titleFontSize, bool autoDismiss, Action<DialogResult> closedCallback, params GameObject[] items){
		ShowDialog (title, titleFontSize, autoDismiss, closedCallback, items);
		cancelButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Init runs only while tweenDialog is still unset, which is how the first show is detected.
	/// </summary>
	void ShowDialog(string title, int titleFontSize, bool autoDismiss, Action<DialogResult> closedCallback, params GameObject[] items){
		if(tweenDialog == null) //if this dialog showing for the first time
			Init();
		// an earlier message's auto-dismiss must not close this one
		CancelInvoke("Hide");
		
		this.title.text = title;
		this.title.fontSize = titleFontSize;
		ClearContainer(); //clears previous dialog content (if any)
		foreach(var i in items){
			// Passing false keeps the item's local layout values instead of its world position, so
			// it fits the vertical layout group.
			i.transform.SetParent(container.transform, false);
		}
		this.closedCallback = closedCallback;
		tweenDialog.ShowDialog();

		// After 15 seconds Hide closes the dialog and reports DialogResult.yes, the same result as
		// pressing Okay.
		if(autoDismiss)	//hide dialog after some time if autoDismiss flag is set to true
			Invoke("Hide", 15f);
	}

	void Hide(){
		tweenDialog.HideDialog(delegate{
			if(closedCallback != null)	//perform closed callback with yes result
				closedCallback(DialogResult.yes);
		});
	}

	/// <summary>
	/// The returned object has no parent yet; it is meant to be passed as an item to ShowMessage or
	/// ShowYesNoDialog.
	/// </summary>
	public GameObject CreateTextObject(string text, int fontSize=25){
		var t = Instantiate(textPrefab);
		t.text = text;
		t.fontSize = fontSize;
		return t.gameObject;
	}

	/// <summary>
	/// The index selects from stdImages, so it must lie between 0 and stdImages.Length - 1.
	/// </summary>
	public GameObject CreateImageObject(int sprite, int width=100, int height=100){
		return CreateImageObject(stdImages[sprite], width, height);
	}

	public GameObject CreateImageObject(Sprite sprite, int width=100, int height=100){
		var image = Instantiate(imagePrefab);
		var layout = image.GetComponent<LayoutElement>();
		layout.preferredWidth = width;
		layout.preferredHeight = height;
		// The minimum size is set to the preferred size so the layout group cannot shrink the
		// image below width by height.
		layout.minWidth = width;
		layout.minHeight = height;

		image.sprite = sprite;
		return image.gameObject;
	}

	void ClearContainer(){
		while(container.transform.childCount > 0){
			var child = container.transform.GetChild(0);
			// Destroy is deferred to the end of the frame, so the child is detached first;
			// otherwise childCount would not drop and the loop would never end.
			child.SetParent(null);
			Destroy(child.gameObject);
		}
	}
}
}
