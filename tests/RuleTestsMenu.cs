// The rules behind the menu's parts: the advert rotation, the store's pages and purchase errors, the
// volume meter, the region table, the message box's auto-hide, the location lookup, the DLC cache and
// the GameSparks platform pieces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using GameSparks.Core;
using GameSparks.Platforms;
using GameSparks.Server;
using Connect4;
using Xunit;

namespace Connect4Tests
{
	/// <summary>
	/// Drives the running menu through the harness's Run, Until, Find, Text and IsOpen helpers, and
	/// sets up purchase cases through GameSparksServer's Goods and Gold before acting on the
	/// screen.
	/// </summary>
	public class RuleTestsMenu : RuleHarness
	{
		// Each call moves the saved step on (1, 2, 3, 0): step 1 shows AdMob's interstitial first,
		// step 3 Unity's ad first, the even steps none; with no ad ready the caller still hears Failed.
		[Fact]
		public void InterstitialRotationTakesFourStepsAndAlwaysAnswers()
		{
			// Loads AdMob's interstitial before the rotation starts, so the first call has an
			// AdMob ad to show.
			AdManager.RequestInterstitial();
			var results = new List<ShowResult>();
			Action<ShowResult> answer = r => results.Add(r);
			string[] shown = { "[AdMob] showing interstitial", null, "[Unity Ads] showing an ad", null };
			ShowResult[] expected = { ShowResult.Finished, ShowResult.Failed, ShowResult.Finished, ShowResult.Failed };
			for (int i = 0; i < 4; i++)
			{
				// Keeps the log's length so that only the lines written during this call are
				// searched for the expected message.
				int lines = Log.Length;
				AdManager.ShowInterstitialAd(answer);
				// The answer arrives after the call returns, so the short wait lets it reach the
				// list.
				Run("wait 0.2");
				// Worked case: on the fourth pass i is 3, so the saved step must read (3 + 1) % 4
				// = 0, and the rotation starts over.
				Assert.Equal((i + 1) % 4, PlayerPrefs.GetInt("Step"));
				// Each call must give exactly one answer, whether or not an ad was shown.
				Assert.Equal(new[] { expected[i] }, results);
				if (shown[i] != null)
					Assert.Contains(shown[i], Log.Substring(lines));
				results.Clear();
			}
			// After the four calls AdMob's interstitial is expected to be ready again, which is
			// why the next step destroys it.
			Assert.True(AdManager.interstitialReady);

			// step 1 again, with neither service ready
			var ready = typeof(Advertisement).GetProperty("isInitialized");
			// With AdMob's ad gone and Unity Ads' isInitialized forced false by reflection,
			// neither service can show anything.
			AdManager.interstitial.Destroy();
			ready.SetValue(null, false);
			try
			{
				AdManager.ShowInterstitialAd(answer);
				Run("wait 0.2");
			}
			finally
			{
				// Restores Unity Ads' state even if showing throws, so later tests still find it
				// initialized.
				ready.SetValue(null, true);
			}
			// The saved step was 0, so this call is the AdMob-first step; with nothing ready it
			// must still answer Failed.
			Assert.Equal(new[] { ShowResult.Failed }, results);
		}

		/// <summary>
		/// Lists the names of the slots that are active, which is the page on screen, in
		/// filledSlots order.
		/// </summary>
		static List<string> Page()
		{
			return Store.instance.filledSlots.Where(s => s.gameObject.activeSelf).Select(s => s.itemName).ToList();
		}

		[Fact]
		public void StoreShowsGoodsByTheirSlotsFourToAPage()
		{
			// Opens the store and waits for its slots to fill.
			Run("click ShowStoreButton", "wait 1");
			Store store = Store.instance;
			// the slot tags place the goods; tags from 100 on take the free slots from 50
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 50, 51, 52, 53 }, store.filledSlots.Select(s => s.transform.GetSiblingIndex()));
			Button prev = Find("Store/PrevPageButton").GetComponent<Button>(), next = Find("Store/NextPageButton").GetComponent<Button>();

			// Ten goods at four to a page make three pages, and the Prev button is off on the
			// first page.
			Assert.Equal(new[] { "Undo Token", "Undo Token Pack", "Bronze League Ticket", "Silver League Ticket" }, Page());
			Assert.False(prev.interactable);
			Assert.True(next.interactable);
			Run("click Store/NextPageButton");
			Assert.Equal(new[] { "Gold League Ticket", "League Ticket Pack", "Ruby Counters", "Emerald Counters" }, Page());
			Assert.True(prev.interactable);
			Assert.True(next.interactable);
			Run("click Store/NextPageButton");
			// The last page holds the two goods left over, and the Next button is off there.
			Assert.Equal(new[] { "Sapphire Counters", "Gold Counters" }, Page());
			Assert.False(next.interactable);
			Run("click Store/PrevPageButton");
			// Going back from the third page shows the second page again.
			Assert.Equal("Gold League Ticket", Page()[0]);
		}

		[Theory]
		[InlineData("max", "You already own the maximum amount of this item.")]
		[InlineData("gold", "Insufficient Gold!")]
		[InlineData("offline", "Unknown error while buying item.")]
		public void PurchaseErrorsSayWhatWentWrong(string trouble, string message)
		{
			Run("click ShowStoreButton", "wait 1");
			// The test treats ten owned Bronze League Tickets as the most allowed, and 100 gold as
			// too little to buy one.
			if (trouble == "max") GameSparksServer.Goods["BRONZE_LEAGUE_TICKET"] = 10;
			if (trouble == "gold") GameSparksServer.Gold = 100;
			// Gold is recorded so the test can check that a failed purchase takes nothing.
			long gold = GameSparksServer.Gold;
			StoreItemSlot slot = Store.instance.filledSlots.First(s => s.itemName == "Bronze League Ticket");
			// Clicking the slot opens a confirmation, and its Okay button sends the purchase.
			slot.GetComponent<Button>().onClick.Invoke();
			Run("wait 1");
			// Disconnecting before Okay makes the purchase request fail with no reason from the
			// server.
			if (trouble == "offline") GS.Disconnect();
			Run("click MessageBox/OkayButton");
			Until(() => Text("MessageBoxNew/MessageText") != null, 7, "the store's message");

			// StartsWith is used because the shown text may go on after the expected message.
			Assert.StartsWith(message, Text("MessageBoxNew/MessageText"));
			Assert.Equal(gold, GameSparksServer.Gold);
			// 3.5 s is past the box's 3 s auto-hide, so the message must be gone by then.
			Run("wait 3.5");
			Assert.Null(Find("MessageBoxNew/MessageText"));
		}

		[Fact]
		public void VolumeMeterStepsEightDecibelsAndMuteSilences()
		{
			Run("click ShowSettingsButton", "wait 1");
			GameObject meter = Find("MusicVolumeMeter");
			// Reports the mixer's MusicVolume level together with the number of lit LEDs; GetFloat
			// returns false if the parameter is not exposed.
			Func<string> state = () =>
			{
				float db;
				Assert.True(SoundManager.instance.master.audioMixer.GetFloat("MusicVolume", out db));
				return db + " dB, " + meter.GetComponentsInChildren<Led>(true).Count(l => l.gameObject.activeSelf) + " leds";
			};

			Assert.Equal("0 dB, 10 leds", state());
			Run("click MusicVolumeMeter/VolUpButton");
			// The meter starts at its top, so pressing up there changes nothing.
			Assert.Equal("0 dB, 10 leds", state());
			Run("click MusicVolumeMeter/VolDownButton");
			Assert.Equal("-8 dB, 9 leds", state());
			for (int i = 0; i < 10; i++)
				Run("click MusicVolumeMeter/VolDownButton");
			// Eleven presses down would reach -88 dB, but the level stops at -80 dB with no LEDs
			// lit.
			Assert.Equal("-80 dB, 0 leds", state());
			Run("click MusicVolumeMeter/VolUpButton");
			Assert.Equal("-72 dB, 1 leds", state());
			Run("click SettingsDialog/UnMutedButton");
			// Muting sets the mixer to -80 dB but leaves the LEDs as they were; unmuting brings
			// back -72 dB.
			Assert.Equal("-80 dB, 1 leds", state());
			Run("click SettingsDialog/MutedButton");
			Assert.Equal("-72 dB, 1 leds", state());
		}

		[Theory]
		[InlineData("GB", "Europe")]
		[InlineData("US", "Americas")]
		[InlineData("AU", "Oceania")]
		[InlineData("JP", "Asia")]
		[InlineData("ZA", "Africa")]
		[InlineData("CN", "China")]
		[InlineData("XX", null)]
		public void CountryCodeChoosesTheRegionsManager(string country, string region)
		{
			// An unknown code such as XX gives null rather than a default manager.
			GameSparksManager manager = RegionSelector.CountryCodeToGSManager(country);
			Assert.Equal(region, manager == null ? null : manager.name);
		}

		// auto-hide answers no after 3 s (or a one-off override), a button stops it
		[Fact]
		public void MessageBoxAutoHideAnswersNo()
		{
			var answers = new List<DialogResult>();
			MessageBoxNew box = MessageBoxNew.instance;
			box.Show("first", MessageBoxNew.Options.button_okay | MessageBoxNew.Options.auto_hide, r => answers.Add(r));
			// At 2.8 s the box is still waiting; one more second passes the 3 s mark.
			Run("wait 2.8");
			Assert.Empty(answers);
			Run("wait 1");
			Assert.Equal(new[] { DialogResult.no }, answers);

			// The override applies to the next Show only, so the third box goes back to 3 s.
			box.SetOverrideAutoHidePeriod(5);
			box.Show("second", MessageBoxNew.Options.button_okay | MessageBoxNew.Options.auto_hide, r => answers.Add(r));
			Run("wait 4");
			Assert.Single(answers);
			// At 4 s there is still one answer, and at 5.5 s the second box has answered too.
			Run("wait 1.5");
			Assert.Equal(2, answers.Count);

			box.Show("third", MessageBoxNew.Options.button_okay | MessageBoxNew.Options.auto_hide, r => answers.Add(r));
			// The Okay click at 1 s answers yes, and the 4 s wait after it shows that the
			// auto-hide never adds a second answer.
			Run("wait 1", "click MessageBoxNew/OkayButton", "wait 4");
			Assert.Equal(new[] { DialogResult.no, DialogResult.no, DialogResult.yes }, answers);
		}

		// the country code from the GPS location; no location (the progress dialog runs out) and a
		// place with no country (open sea) answer "Error"
		[Theory]
		[InlineData("51.5,-0.1", "GB", 2)]
		[InlineData("0,-30", "Error", 2)]
		[InlineData(null, "Error", 20)]
		public void LocationServiceAnswersTheCountryOrError(string gps, string expected, float seconds)
		{
			// Gives the lookup its position as "latitude,longitude"; null removes the variable, so
			// there is no location.
			Environment.SetEnvironmentVariable("GPS_LOCATION", gps);
			string answer = null;
			UnityEngine.Object.FindObjectOfType<TestLocationService>().GetCountryCode(c => answer = c);
			// With no location the answer comes only when the progress dialog runs out, hence 20 s
			// instead of 2.
			Until(() => answer != null, seconds, "the country code");
			Assert.Equal(expected, answer);
		}

		// with no location, a second lookup's progress dialog starts empty and runs its full time again
		[Fact]
		public void LocationProgressStartsEmptyOnEachLookup()
		{
			TestLocationService service = UnityEngine.Object.FindObjectOfType<TestLocationService>();
			string answer = null;
			service.GetCountryCode(c => answer = c);
			Until(() => answer != null, 20, "the first lookup to run out");
			answer = null;
			service.GetCountryCode(c => answer = c);
			// Five seconds into the second lookup the dialog is still open with no answer, which
			// shows it started again from empty.
			Run("wait 5");
			Assert.Null(answer);
			Assert.True(IsOpen("LocationDetectionProgressDialog"));
			Until(() => answer != null, 20, "the second lookup to run out");
			Assert.Equal("Error", answer);
		}

		// dlc.dat keeps the owned DLC images for the next start; the server's list then replaces them
		[Fact]
		public void DlcImagesAreKeptInDlcDatUntilTheServersListComes()
		{
			// A 4 by 2 texture with one magenta pixel lets the reload be checked by its size and
			// pixel.
			Texture2D tex = new Texture2D(4, 2);
			tex.SetPixel(1, 1, new Color(1f, 0f, 1f));
			DLCManager.instance.Add("DLC_COUNTER_RUBY", tex);
			// The server owns only the gold counter, not the ruby one that was cached.
			GameSparksServer.Goods["DLC_COUNTER_GOLD"] = 1;

			// the next start's DLC manager
			DLCManager.instance = null;
			// The new object's DLCManager takes the place of the old instance and reads dlc.dat at
			// start.
			new GameObject("DLCManager", typeof(DLCManager));
			Sprite sprite = DLCManager.instance.GetSprite("DLC_COUNTER_RUBY");
			Assert.NotNull(sprite);
			Assert.Equal(4, sprite.texture.width);
			Assert.Equal(2, sprite.texture.height);
			Assert.Equal(new Color(1f, 0f, 1f), sprite.texture.GetPixel(1, 1));
			Assert.Single(DLCManager.instance.GetOwnedCounters());

			// Once the server's list arrives the ruby image is dropped, and dlc.dat keeps only
			// what the server listed.
			Until(() => DLCManager.instance.GetSprite("DLC_COUNTER_GOLD") != null, 3, "the server's DLC list");
			Assert.Null(DLCManager.instance.GetSprite("DLC_COUNTER_RUBY"));
			string saved = System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "dlc.dat"));
			Assert.Contains("DLC_COUNTER_GOLD", saved);
			Assert.DoesNotContain("DLC_COUNTER_RUBY", saved);
		}
	}

	/// <summary>
	/// Uses plain timer objects with no scene or harness.
	/// </summary>
	public class RuleTestsTimers
	{
		// A timer fires once an Update when past its interval and carries the rest over; Stop takes
		// it off its controller.
		[Fact]
		public void UnityTimerCarriesOverAndStopLeavesTheController()
		{
			TimerController controller = new TimerController();
			controller.Initialize();
			UnityTimer timer = new UnityTimer(), other = new UnityTimer();
			timer.SetController(controller);
			other.SetController(controller);
			int fired = 0, otherFired = 0;
			timer.Initialize(5, () => fired++);
			other.Initialize(0, () => otherFired++);

			// Worked case with an interval of 5: 12 fires once and carries 7; 0 more fires and
			// carries 2; 3 more makes 5, which does not fire; 1 more makes 6, which fires.
			timer.Update(12);
			Assert.Equal(1, fired);
			timer.Update(0);
			Assert.Equal(2, fired);
			timer.Update(3);
			Assert.Equal(2, fired);
			timer.Update(1);
			Assert.Equal(3, fired);

			// After Stop, the timer set to 0 does not fire on the controller's Update, but the
			// other timer still does.
			timer.Stop();
			timer.Initialize(0, () => fired++);
			// Sleeping lets the controller's Update measure some elapsed time before it runs.
			Thread.Sleep(2);
			controller.Update();
			Assert.Equal(3, fired);
			Assert.Equal(1, otherFired);
		}
	}
}
