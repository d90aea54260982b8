/*
 * Pairs a region toggle with its own server manager, which is created from a prefab the first time
 * it is requested.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Connect4{
public class RegionRadioButton : MonoBehaviour
{
	[SerializeField]
	GameSparksManager gsManagerPrefab;
	GameSparksManager _gsManager;

	public GameSparksManager gsManager 
	{
		get 
		{
			if(_gsManager == null)
			{
				_gsManager = Instantiate(gsManagerPrefab);
				// Instantiate adds a clone suffix to the name; resetting it lets stored names
				// match the prefab's name.
				_gsManager.name = gsManagerPrefab.name;
			}

			return _gsManager;
		}
	}

	public bool isOn
	{
		get
		{
			return GetComponentInChildren <Toggle>().isOn;
		}
		set
		{
			GetComponentInChildren<Toggle>().isOn = value;
		}
	}

	public void SetGSManagerActive(bool value)
	{
		gsManager.gameObject.SetActive(value);
	}
}
}
