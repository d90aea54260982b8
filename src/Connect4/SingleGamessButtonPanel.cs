/*
 * Wires three single-player menu buttons so each one asks the MainMenu to load a different start
 * dialog by name. The base class Awake runs first.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Connect4{

public class SingleGamessButtonPanel : ButtonsPanel{

	Button singlePlayerButton;
	Button timedGameButton;
	Button timedTurnsGameButton;
	
	protected override void Awake()
	{
		base.Awake();
		transform.FindAnyChild<Button>("StandardGame").onClick.AddListener( delegate { FindObjectOfType<MainMenu>().LoadGame("StartGameDialog"); } );
		transform.FindAnyChild<Button>("TimedGame").onClick.AddListener( delegate { FindObjectOfType<MainMenu>().LoadGame("StartTimedGameDialog"); } );
		transform.FindAnyChild<Button>("TimedTurnsGame").onClick.AddListener( delegate { FindObjectOfType<MainMenu>().LoadGame("StartTimedTurnsGameDialog"); } );
	}
}
}
