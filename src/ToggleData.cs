/*
 * A component that only stores one public integer, 0 by default.
 */
using UnityEngine;

public class ToggleData : MonoBehaviour {

	public int data = 0;


}
