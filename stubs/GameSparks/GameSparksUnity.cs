// Stand-in for the GameSparks SDK's Unity component and settings (GameSparksUnity, GameSparksSettings), for the
// .NET build. The component sits on each GameSparksManager with the project's platform beside it: once its object
// is active it connects GS (the last one activated wins), keeps its object across scene loads, pumps GS's replies,
// messages and timers every frame, and disconnects when disabled or destroyed.
using GameSparks.Core;
using GameSparks.Platforms;
using UnityEngine;

public class GameSparksUnity : MonoBehaviour
{
	public GameSparksSettings settings;
	bool connectPending;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable()
	{
		// Connects in the first Update, so an object destroyed while waking never takes the connection.
		connectPending = true;
	}

	void Update()
	{
		if(connectPending)
		{
			connectPending = false;
			GS.Initialise(this, GetComponent<PlatformBase>(), settings);
		}
		GS.Update();
	}

	void OnDisable()
	{
		connectPending = false;
		GS.Release(this);
	}

	void OnDestroy()
	{
		GS.Release(this);
	}
}

/// <summary>The connection's settings; the object's name is the region's name.</summary>
public class GameSparksSettings : ScriptableObject
{
	public string ApiKey;
	public string ApiSecret;
}
