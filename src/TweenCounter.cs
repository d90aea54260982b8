/*
 * Wraps a SpriteRenderer, exposing its enabled flag as isEnabled, hidden from Awake, and letting
 * callers swap its sprite.
 */
using UnityEngine;

public class TweenCounter : MonoBehaviour
{
	private SpriteRenderer rend;

	private void Awake()
	{
		rend = GetComponent<SpriteRenderer>();
		isEnabled = false;
	}

	public bool isEnabled
	{
		get
		{
			return rend.enabled;
		}
		set
		{
			rend.enabled = value;
		}
	}

	public void SetSprite(Sprite sprite)
	{
		rend.sprite = sprite;
	}
}
