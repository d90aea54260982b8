/*
 * A persistent single-instance full-screen fade on a CanvasGroup. FadeOut shows the group, blocks
 * input and tweens alpha to 1 before calling its handler. FadeIn frees input at once, tweens alpha
 * to 0, then hides the group and calls its handler.
 */
using UnityEngine;

public class Fader : MonoBehaviour {

	private static Fader instance;

	[SerializeField]
	private CanvasGroup canvasGroup;

	void Awake(){
		if(instance != null){
			DestroyImmediate(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public static void FadeOut(float duration, System.Action completeHandler){
		instance.canvasGroup.gameObject.SetActive(true);
		instance.canvasGroup.blocksRaycasts = true;
		Go.addTween(new GoTween(instance.canvasGroup, duration, new GoTweenConfig().floatProp("alpha", 1f), (result)=>{
			if(completeHandler != null) completeHandler();
		}));
	}

	public static void FadeIn(float duration = 1f, System.Action completeHandler = null){
		instance.canvasGroup.blocksRaycasts = false;
		Go.addTween(new GoTween(instance.canvasGroup, duration, new GoTweenConfig().floatProp("alpha", 0f), (result)=>{
			instance.canvasGroup.gameObject.SetActive(false);
			if(completeHandler != null) completeHandler();
		}));
	}
}
