using System;
using System.Linq;
using UnityEngine;
using Connect4;
using Xunit;
using Xunit.Abstractions;
namespace Connect4Tests
{
	public class RuleScratch : RuleHarness
	{
		readonly ITestOutputHelper o;
		public RuleScratch(ITestOutputHelper o) { this.o = o; }
		[Fact]
		public void RuleAi()
		{
			Run("click SingleGameButton", "click StandardGame", "wait 2");
			AIBrain brain = Manager.GetComponentsInChildren<AIBrain>().First(b => b.name == "Magnus");
			string[][] setups = {
				new[]{"XXX....","OOO...."},
				new[]{"OOO....","XXX...O"},
				new[]{"XXX....","OXO...."},
				new[]{"XXX....","OXOX..."},
				new[]{"XXX.O..","OXO.OX."},
				new[]{"XX..O..","OXO.OX."},
				new[]{"XXX....","OXO.OO."},
				new[]{"XX.....","OXO.OO."},
			};
			foreach (var s in setups) {
				Lay(s);
				var moves = brain.GetBestMoves(Manager.gameBoard);
				o.WriteLine(string.Join("/", s) + " -> " + string.Join(" ", moves.Select(m => "(" + m.x + "," + m.y + ")=" + m.moveScore)));
			}
		}
	}
}
