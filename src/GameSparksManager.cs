/*
 * Connects the game to GameSparks. When the service reports it is available, the device is
 * authenticated; when it is lost, the player is dropped and a status message is shown. A
 * successful authentication creates the GameSparksPlayer, which makes authenticated true. It then
 * passes the daily reward to a MainMenu if there is one, and reloads opponent history in a
 * single-player game. Status messages appear in a text object and are cleared after a delay.
 */
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using Connect4;
using TMPro;

public class GameSparksManager : MonoBehaviour {

	public static GameSparksManager instance;

	public GameSparksPlayer player;

	TextMeshProUGUI statusText;

	public static bool authenticated {
		// True exactly while a GameSparksPlayer instance exists, which CreateInstance sets and
		// DestroyInstance clears.
		get { return GameSparksPlayer.instance != null; }
	}

	void Awake(){

		if(instance != null){
			DestroyImmediate(gameObject);
			return;
		}
		instance = this;

		//Listen for the availability handler
		GameSparks.Core.GS.GameSparksAvailable += (result) => {
			if(result) AuthenticateDevice();
			else {

				// Dropping the player makes authenticated false, and NeedsConnection picks this up
				// on its next check.
				GameSparksPlayer.DestroyInstance();
				player = GameSparksPlayer.instance;

				SetStatusText("Server connection lost...", 5);

			}
		};

		//Find the status text object
		statusText = GameObject.Find("GameSparksManagerStatusText").GetComponent<TextMeshProUGUI>();
		SetStatusText("Connecting to server...", 5);
	}

	void AuthenticateDevice(){

		new DeviceAuthenticationRequest().SetDisplayName("Default")
			.Send((response) =>	{

			if(!response.HasErrors) {

				//If it's a region selector, kick us out of the process and let them choose a region.
				if(response.ScriptData.GetBoolean("RegionSelector")==true){
					Debug.Log ("Region selector - bail out.");
					return;
				}


				// Only a successful response that is not a region selector reaches this point and
				// creates the player.
				GameSparksPlayer.CreateInstance(response);
				player = GameSparksPlayer.instance;
				Debug.Log("User ID: " + GameSparksPlayer.instance.userId);

				//Update the main menu if it exists
				MainMenu mm = FindObjectOfType(typeof(MainMenu)) as MainMenu;
				if(mm != null){
					mm.ShowDailyBonusMessage(response.ScriptData.GetString("Reward"));
				}



				//Update the local player if a game manager
				SinglePlayerGameManager gameManager = FindObjectOfType(typeof(Connect4.SinglePlayerGameManager)) as SinglePlayerGameManager;
				if(gameManager != null){
					// The opponent history is loaded before the HUD shows the opponent, because
					// both happen inside the load callback.
					AIOpponent.LoadOpponentsHistory(()=>{
						gameManager.opponent.LoadHistory();
						GameHUD.DisplayOpponentDetails(gameManager.opponent);
					});
				}
					


				SetStatusText("Connected!", 5);
			}
			else {
				SetStatusText("Error authenticating device.", 5);
			}
		}, 10);

		
	}
		

	void OnApplicationQuit(){

		Debug.Log("Application ending after " + Time.time + " seconds");

		new EndSessionRequest().Send((response) => {
		});

	}
		

	public void SetStatusText(string msg, float duration=5f){

		if(statusText != null){

			statusText.SetText(msg);

			// A pending clear is cancelled so an older timer does not wipe the new text early. For
			// example, "Connecting..." at t=0 and "Connected!" at t=3, both for 5 s, clear at t=8
			// rather than t=5. A duration of 0 or less leaves the text up.
			if(IsInvoking()) CancelInvoke();
			if(duration > 0) Invoke("ClearStatusText",duration);
		}

	}

	/// <summary>
	/// Called by name through Invoke, so its name must match the string in SetStatusText.
	/// </summary>
	void ClearStatusText (){

		statusText.SetText(string.Empty);
	}

}
