/*
 * On start, applies the serialized reference resolution and width-or-height match to the
 * CanvasScaler, but only on screens whose height-to-width ratio rounds to 1.33. Other screens keep
 * the scaler's own settings.
 */
using UnityEngine;

public class ScaleCanvas : MonoBehaviour {
    
    private Canvas canvas;
	
    [SerializeField]
    private float refResX = 1024f;

	[SerializeField]
	private float refResY = 768f;

	[SerializeField]
    private float matchWidthOrHeight = 0.125f;
	
	void Start () {
        canvas = GetComponent<Canvas>();
		// For example, 768x1024 gives 1.33 and is adjusted, while 1080x1920 gives 1.78 and is left
		// alone.
		float screenRatio = (float)System.Math.Round(((double)Screen.height / (double)Screen.width),2);
		if(Mathf.Approximately(screenRatio, 1.33f)) {
			canvas.GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution = new Vector2(refResX, refResY);
			canvas.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = matchWidthOrHeight;
		}
	}
	
	void Update () {
		
	}
}
