/*
 * Sets gold earned to 50 per opponent difficulty rank, so rank 3 earns 150, before showing the
 * normal game-over dialog.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Connect4 {
	public class TimeUpDialog : GameOverDialog {
		public override void ShowDialog(GameInfo info, Action<DialogResult> hiddenCallback) {
			info.goldEarned = 50 * info.aiOpponent.difficultyRank;
			base.ShowDialog(info, hiddenCallback);
		}
	}
}
