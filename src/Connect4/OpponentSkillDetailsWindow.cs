/*
 * Shows a popup describing an AI opponent's skills as text, turning its brain's attitude, error
 * chance and attitude-change settings and a thinking speed into descriptive words. Show activates
 * the window and stores a callback, which the OK button wired up in Awake invokes after hiding the
 * window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Connect4 {
	public class OpponentSkillDetailsWindow : MonoBehaviour {
		Action closedHandler;

		[SerializeField] TextMeshProUGUI playStyle;
		[SerializeField] TextMeshProUGUI concentration;
		[SerializeField] TextMeshProUGUI tactics;
		[SerializeField] TextMeshProUGUI speed;

		void Awake() {
			transform.FindAnyChild<Button>("OkButton").onClick.AddListener(() => {
				gameObject.SetActive(false);
				closedHandler?.Invoke();
			});
		}

		void Start() {

		}

		public void Show(AIOpponent opponent, Action closedHandler) {
			gameObject.SetActive(true);

			this.closedHandler = closedHandler;
			DisplaySkills(opponent);
		}

		public void DisplaySkills(AIOpponent opponent) {
			playStyle.text = opponent.brain.attitude.ToString();
			concentration.text = ConcentrationString(opponent);
			tactics.text = TacticsString(opponent);
			speed.text = ThinkSpeedString();
		}

		/// <summary>
		/// Maps errorChance to a concentration label in falling bands: exactly 100 is Pitiful, 90
		/// and up Terrible, and so on down to below 5, which is Excellent; e.g. 30 gives Quite
		/// Good. Values above 100 fall into the 90-and-up band.
		/// </summary>
		string ConcentrationString(AIOpponent opponent) {
			string text;

			if(opponent.brain.errorChance == 100) {
				text = "Pitiful";	
			}else if(opponent.brain.errorChance >= 90) {
				text = "Terrible";
			}else if(opponent.brain.errorChance >= 80) {
				text = "Poor";
			}else if(opponent.brain.errorChance >= 70) {
				text = "Not great";
			}else if(opponent.brain.errorChance >= 60) {
				text = "Below Average";
			}else if(opponent.brain.errorChance >= 50) {
				text = "Average";
			}else if(opponent.brain.errorChance >= 40) {
				text = "Above Average";
			}else if(opponent.brain.errorChance >= 25) {
				text = "Quite Good";
			}else if(opponent.brain.errorChance >= 10) {
				text = "Good";
			}else if(opponent.brain.errorChance >= 5) {
				text = "Very Good";
			} else {
				text = "Excellent";
			}

			return text;
		}

		/// <summary>
		/// A fixed attitude reads as Single Minded; otherwise attitudeChangeChance picks the label,
		/// e.g. 60 gives Variable.
		/// </summary>
		string TacticsString(AIOpponent opponent) {
			var text = !opponent.brain.randomAttitude ? "Single Minded" : 
						opponent.brain.attitudeChangeChance >= 90 ? "Very Eratic" : 
						opponent.brain.attitudeChangeChance >= 50 ? "Variable" :
						opponent.brain.attitudeChangeChance >= 15 ? "Moderately Variable" : "Slightly Variable";

			return text;
		}

		/// <summary>
		/// Reads the speed from the opponent held by SinglePlayerGameManager.instance, not from an
		/// argument; the two two-word values get spaced labels and the rest use the enum name.
		/// </summary>
		string ThinkSpeedString() {
			switch (SinglePlayerGameManager.instance.opponent.thinkingSpeed) {
				case AIOpponent.ThinkingSpeed.VerySlow:		return "Very Slow";
				case AIOpponent.ThinkingSpeed.VeryFast:		return "Very Fast";
				default:	return SinglePlayerGameManager.instance.opponent.thinkingSpeed.ToString();
			}
		}
	}
}
