/*
 * Shows a tap hint at most once across sessions: the count is kept in PlayerPrefs, and Show
 * returns while it is above zero. Show fades the sprite in over a second; Hide stops that fade,
 * then fades out and deactivates.
 */
using UnityEngine;

public class TapScreenMessage : MonoBehaviour
{
	private static TapScreenMessage instance;
	private SpriteRenderer rend;
	private int showCount;

	private void Awake()
	{
		instance = this;
		rend = GetComponent<SpriteRenderer>();
		gameObject.SetActive(false);

		showCount = PlayerPrefs.GetInt("TapScreenMessageCount", 0);
	}

	public static void Show()
	{
		if (instance.showCount > 0)
			return;

		instance.showCount++;
		PlayerPrefs.SetInt("TapScreenMessageCount", instance.showCount);
		PlayerPrefs.Save();

		instance.rend.color = Color.clear;
		instance.gameObject.SetActive(true);
		Go.addTween(new GoTween(instance.rend, 1f, new GoTweenConfig().colorProp("color", Color.white)));
	}

	public static void Hide()
	{
		Go.killAllTweensWithTarget(instance.rend);
		Go.addTween(new GoTween(instance.rend, 0.5f, new GoTweenConfig().colorProp("color", Color.clear), (result) => instance.gameObject.SetActive(false)));
	}
}
