/*
 * Keeps a timed game mode's difficulty and timer in step with a dropdown, where each dropdown
 * index picks an entry from the game's timer value list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Connect4{
public class StartGameDropdownHandler : MonoBehaviour{
	Dropdown dropdown;
	TimedGameMode gameMode;
	int[] timerValues;

	void Awake(){
		var dialog = GetComponent<StartGameDialog>();
		timerValues = GameModeManager.GetTimerValues(dialog.gameName);
		dropdown = GetComponentInChildren<Dropdown>();
		// The cast gives null if the game mode is not a TimedGameMode.
		gameMode = dialog.GetGameMode(0) as TimedGameMode;
	}

	void Start()
	{
		gameMode.SetTimerValue(timerValues[dropdown.value]);
	}

	void OnEnable(){
		dropdown.onValueChanged.AddListener(OnDropdownValueChanged);
		// Setting value raises onValueChanged when it differs, so the listener is added first and
		// the timer is updated too.
		dropdown.value = gameMode.difficulty;
	}

	void OnDisable(){
		dropdown.onValueChanged.RemoveListener(OnDropdownValueChanged);
	}

	void OnDropdownValueChanged(int value){
		gameMode.difficulty = value;
		gameMode.SetTimerValue(timerValues[value]);
	}
}
}
