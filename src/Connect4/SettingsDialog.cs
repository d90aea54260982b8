/*
 * Drives the settings dialog, with volume meters, mute toggles, region display and a
 * season-abandon request. Changes show up at once, but Cancel reloads the saved values and Save
 * stores them. Two pairs of mute buttons, one here and one on the main menu, are kept in step by
 * SetMute.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Connect4{

public class SettingsDialog : MonoBehaviour {
	[SerializeField]
	VolumeMeter[] meters;

	[SerializeField]
	Button mainMenuMutedButton;
	[SerializeField]
	Button mainMenuUnMutedButton;
	[SerializeField]
	Button mutedButton;
	[SerializeField]
	Button unMutedButton;
	public bool muted;

	Text regionText;
	void Awake(){
		regionText = transform.FindAnyChild<Text>("RegionText");

		mutedButton.onClick.AddListener(
			delegate
			{
				// The muted button is only visible while sound is muted, so clicking it unmutes.
				SetMute(false);
			}
		);

		unMutedButton.onClick.AddListener(
			delegate
			{
				SetMute(true);
			}
		);
		
		transform.FindAnyChild<Button>("CancelButton").onClick.AddListener(
			delegate
			{
				// Reloading the saved volumes and mute state undoes any changes made since the
				// dialog opened.
				foreach(var item in meters)
					item.GetSavedVolume();
				
				LoadMuteSetting();
				
				GetComponentInChildren<TweenDialog>().HideDialog(null); 
			}
		);
		
		transform.FindAnyChild<Button>("SaveButton").onClick.AddListener(
			delegate
			{
				SaveSettings();
			
				GetComponentInChildren<TweenDialog>().HideDialog(null); 
			}
		);

		transform.FindAnyChild<Button>("RegionButton").onClick.AddListener(
			delegate 
			{
				// The region name is refreshed two seconds after the region selector closes.
				RegionSelector.Show(delegate {Invoke("ShowRegionName", 2f);});
			}
		);

		transform.FindAnyChild<Button>("AbandonSeasonButton").onClick.AddListener(
			delegate 
			{
				new GameSparks.Api.Requests.LogEventRequest_ABANDON_SEASON().Send(
					delegate(GameSparks.Api.Responses.LogEventResponse response)
					{
						Debug.Log("Season abandoned");
					}
				);
			}
		);

		mainMenuMutedButton.onClick.AddListener(
			delegate
			{
				SetMute(false);
			}
		);
		
		mainMenuUnMutedButton.onClick.AddListener(
			delegate
			{
				SetMute(true);
			}
		);
	}

	public void ShowDialog()
	{
		ShowRegionName();
		GetComponentInChildren<TweenDialog>(true).ShowDialog();
	}

	void ShowRegionName()
	{
		// Shows the name of the settings object used by the first GameSparksUnity found in the
		// scene.
		regionText.text = FindObjectOfType<GameSparksUnity>().settings.name;
	}

	public void LoadSettings(){	//call from main menu
		LoadMuteSetting();
		LoadVolumeSettings();
	}

	void LoadVolumeSettings(){
		foreach(var m in meters)
			m.GetSavedVolume();
	}

	void LoadMuteSetting(){
		// The stored value defaults to 0 (not muted), and any nonzero value becomes true.
		SetMute(Convert.ToBoolean(PlayerPrefs.GetInt("Muted", Convert.ToInt16(false))));
	}

	void SaveSettings(){
		foreach(var m in meters)
			m.SaveVolume();
	
		PlayerPrefs.SetInt("Muted", Convert.ToInt16(muted));
	}
	
	public void SetMute(bool value){
		muted = value;
		mutedButton.gameObject.SetActive(value);
		unMutedButton.gameObject.SetActive(!value);

		// Only one button of each pair is visible, the one that matches the current state.
		mainMenuMutedButton.gameObject.SetActive(value);
		mainMenuUnMutedButton.gameObject.SetActive(!value);

		// Each meter's ChangeVolume is called with noChange, so the level is kept and the meter
		// can react to the new mute state.
		foreach(var m in meters)
			m.ChangeVolume(VolumeMeter.ChangeVolumeDirection.noChange);
	}


}
}
