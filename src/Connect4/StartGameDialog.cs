/*
 * A start-of-game dialog whose Start button plays a sound and hides it, then runs the hidden
 * callback. Its menu button fades out over one second and loads the opening menu scene. Subclasses
 * can extend Awake and ShowDialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

namespace Connect4{

public class StartGameDialog : MonoBehaviour{
	[SerializeField]
	protected TweenDialog tweenDialog;
	public string gameName;
	protected Button startGameButton, gotoMenuButton;
	protected Action hiddenCallback;

	protected virtual void Awake()
	{
		startGameButton = transform.FindAnyChild<Button>("StartGameButton");
		gotoMenuButton =transform.FindAnyChild<Button>("GoToMenuButton");

		startGameButton.onClick.AddListener(delegate{
			SoundManager.instance.playSoundEffect("StartGame", SoundManager.Mixer.SFX, 1f, false);
			// hiddenCallback is whatever the last ShowDialog call stored, and it may be null.
			tweenDialog.HideDialog(hiddenCallback);
		});

		gotoMenuButton.onClick.AddListener(
			delegate
			{
				Fader.FadeOut(1f, 
					delegate 
			          {
						  SceneManager.LoadScene("Opening Menu");
			          }
			    );
			}
		);
	}

	public virtual void ShowDialog(Action hiddenCallback=null){
		this.hiddenCallback = hiddenCallback;
		tweenDialog.ShowDialog();
	}

	public GameMode GetGameMode(int difficulty)
	{
		return GameModeManager.GetGameMode(gameName, difficulty);
	}
}
}
