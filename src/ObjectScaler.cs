/*
 * Applies the serialized scale only when screen height divided by width, rounded to two decimals,
 * is 1.33, for example 768 wide by 1024 high.
 */
using UnityEngine;

public class ObjectScaler : MonoBehaviour {

	[SerializeField]
	private Vector3 scale = Vector3.one;

	void Start () {
		float screenRatio = (float)System.Math.Round(((double)Screen.height / (double)Screen.width),2);
		if(Mathf.Approximately(screenRatio, 1.33f)) {
			transform.localScale = scale;
		}
	}

	void Update () {
		
	}
}
