/*
 * A component that only stores a public integer array.
 */
using UnityEngine;

public class ToggleIntArrayData : MonoBehaviour {

	public int[] values;

}
