/*
 * Holds the logged-in player's auth token, display name, new-player flag and user id. There is one
 * static instance, which CreateInstance builds from an authentication response and DestroyInstance
 * clears. Setters are private, so the values come only from that response.
 */
using UnityEngine;
using GameSparks.Api.Responses;

//This class contains data about the currently logged in player. It should be accessed via GameSparksManager.instance.player.

[System.Serializable]
public class GameSparksPlayer {


	[SerializeField]
	string _authToken;
	public string authToken {
		get { return _authToken; }
		private set { _authToken = value; }
	}

	[SerializeField]
	string _displayName;
	public string displayName {
		get { return _displayName; }
		private set { _displayName = value; }
	}

	[SerializeField]
	bool _newPlayer;
	public bool newPlayer {
		get { return _newPlayer; }
		private set { _newPlayer = value; }
	}

	[SerializeField]
	string _userId;
	public string userId {
		get { return _userId; }
		private set { _userId = value; }
	}




	static GameSparksPlayer _instance;
	public static GameSparksPlayer instance {
		get { return _instance; }
	}


	public static GameSparksPlayer CreateInstance(AuthenticationResponse playerData){
		_instance = new GameSparksPlayer();
		instance.authToken = playerData.AuthToken;
		instance.displayName = playerData.DisplayName;
		// A missing NewPlayer value counts as false.
		instance.newPlayer = playerData.NewPlayer.GetValueOrDefault();
		instance.userId = playerData.UserId;
		return instance;
	}

	public static void DestroyInstance(){
		// Clearing the instance makes GameSparksManager.authenticated false.
		_instance = null;
	}




}
