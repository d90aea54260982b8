/*
 * Holds a mode name with three timer values set in the inspector.
 */
using UnityEngine;

namespace Connect4 {
	public class TimerSettings : MonoBehaviour {
		public string modeName;
		public int[] timerValues = new int[3];
	}
}
