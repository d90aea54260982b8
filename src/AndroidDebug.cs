/*
 * A persistent single-instance on-screen log. Log appends each message as a new line to a child
 * Text when the instance exists, is set to show and is active, and otherwise passes it to
 * Debug.Log. StartTime and LogElapsedTime share one static start time.
 */
using UnityEngine;
using UnityEngine.UI;

public class AndroidDebug : MonoBehaviour {
	private static AndroidDebug instance;
	private Text debugText;
	static float startTime;
	[SerializeField]
	bool showOnAndroid = true;

	void Awake() {
		if (instance != null){
			DestroyImmediate(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		//Debug text component -- clear it
		if(debugText == null) debugText = GetComponentInChildren<Text>();
		debugText.text = string.Empty;

		//Hide the debug game object if appopriate
		if(!showOnAndroid) gameObject.SetActive(false);

	}

	public static void Log(object message){
		if(instance != null && instance.showOnAndroid && instance.gameObject.activeInHierarchy){
			instance.debugText.text += string.Format("{0}\n", message);
		} else {
			Debug.Log(message);
		}
	}

	public static void Clear(){
		instance.debugText.text = string.Empty;
	}

	public static void StartTime(){
		startTime = Time.time;
	}

	public static void LogElapsedTime(){
		// Before any StartTime call startTime is 0, so this reports the time since the game
		// started.
		Log("Elapsed time: " + (Time.time - startTime));
	}

}
