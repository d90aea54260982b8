/*
 * Steps a mixer volume parameter between 0 and 10, saves the step in PlayerPrefs under the
 * parameter's name, and lights one LED per step. Start restores the saved step through
 * ChangeVolume, which also applies the mute setting from the settings dialog.
 */
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine;

namespace Connect4 {
	public class VolumeMeter : MonoBehaviour {

		[SerializeField]
		private SettingsDialog settingsDialog;

		private const int rangeMin = 0;
		private const int rangeMax = 10;
		[SerializeField, Range(rangeMin, rangeMax)]
		private int defaultVolumeStep = 10;

		[SerializeField]
		private AudioMixer mixer;
		[SerializeField]
		private string volumePropertyName;

		[SerializeField]
		private int maxDB;
		[SerializeField]
		private int minDB = -80;

		[SerializeField]
		private Led[] leds;

		private int currentVolumeStep;
		private int volumeStepSize;


		public enum ChangeVolumeDirection {noChange = 0, up = +1, down = -1};


		private void Awake() {
			leds = GetComponentsInChildren<Led>();
			// Integer division spreads the dB range over ten steps; with maxDB 0 and minDB -80,
			// each step is 8 dB.
			volumeStepSize = (maxDB - minDB) / rangeMax;

			transform.FindAnyChild<Button>("VolUpButton").onClick.AddListener(()=>ChangeVolume(ChangeVolumeDirection.up));
			transform.FindAnyChild<Button>("VolDownButton").onClick.AddListener(()=>ChangeVolume(ChangeVolumeDirection.down));
		}


		private void Start() {
			GetSavedVolume();
		}


		public void GetSavedVolume() {
			currentVolumeStep = PlayerPrefs.GetInt(volumePropertyName, defaultVolumeStep);
			ChangeVolume(ChangeVolumeDirection.noChange);
		}
		

		public void SaveVolume() {
			PlayerPrefs.SetInt(volumePropertyName, currentVolumeStep);
		}


		private void SetLEDs() {
			for (int i = 0; i < leds.Length; i++) {
				// LED i is shown only when i is below the step, so step 3 lights LEDs 0 to 2 and
				// step 0 lights none.
				leds[i].gameObject.SetActive(i < currentVolumeStep);
			}
		}


		public void ChangeVolume(ChangeVolumeDirection direction) {
			currentVolumeStep = Mathf.Clamp(currentVolumeStep + (int)direction, rangeMin, rangeMax);

			// Step 0 gives -80 dB; otherwise, with the figures above, step 5 gives -80 + 8 * 5 =
			// -40 dB.
			int volume = currentVolumeStep > 0 ? minDB + (volumeStepSize * currentVolumeStep) : -80;

			// override if muted
			volume = settingsDialog.muted ? -80 : volume;

			mixer.SetFloat(volumePropertyName, volume);
			SetLEDs();
		}

	}
}
