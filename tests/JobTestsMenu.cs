// The menu's job tests: the store and bank, choosing counters, settings, regions, and the small
// pieces around them (adverts, analytics, add gold, sounds, images, debug log, GameSparks platform).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Connect4;
using GameSparks.Server;
using Xunit;

namespace Connect4Tests
{
	/// <summary>
	/// The menu tests open each dialog from the main menu and check its labels, the saved
	/// PlayerPrefs and files, and the server's gold and goods.
	/// </summary>
	public class MenuJobTests : Harness
	{
		[Fact]
		public void Store_BuysGoodsPacksAndCountersWithGoldAndTheBankListsThem()
		{
			// Gold is set to 2000 so the prices show as plain differences.
			GameSparksServer.Gold = 2000;
			Run("click OkayButton", "click ShowStoreButton", "wait 2");
			Assert.Equal("2000", Text("Store/GoldTotalText"));
			Assert.Equal("Undo Token", Text("SlotGrid/#0/NameText"));
			Assert.Contains("[PrevPageButton (off)]  [NextPageButton]", Screen());

			Run("click SlotGrid/#0", "wait 1");
			Assert.Equal("Confirm Purchase", Text("MessageBox/TitleText"));
			Run("click MessageBox/OkayButton", "wait 1");
			// The single token takes the count from 3 to 4 and the gold from 2000 to 1900, a price
			// of 100.
			Assert.Equal(4L, GameSparksServer.Goods["UNDO_TOKEN"]);
			Assert.Equal("4", Text("UndoesTotalText"));
			Assert.Equal("1900", Text("Store/GoldTotalText"));

			Run("click SlotGrid/#1", "wait 1", "click MessageBox/OkayButton", "wait 2");
			// The pack adds its 5 tokens, from 4 to 9, and is not kept as a good of its own.
			Assert.Equal(9L, GameSparksServer.Goods["UNDO_TOKEN"]);
			Assert.Equal("9", Text("UndoesTotalText"));
			Assert.False(GameSparksServer.Goods.ContainsKey("UNDO_TOKEN_PACK"));
			Assert.Equal("Success!", Text("MessageBox/TitleText"));
			Run("click MessageBox/OkayButton", "wait 1", "click NextPageButton", "wait 1");
			Assert.Equal("Ruby Counters", Text("SlotGrid/#50/NameText"));

			Run("click SlotGrid/#50", "wait 1", "click MessageBox/OkayButton", "wait 2", "click MessageBox/OkayButton", "wait 1");
			// 1900 less 750 means the Ruby counters cost 1150, and their files are downloaded
			// under dataPath.
			Assert.Equal(1L, GameSparksServer.Goods["DLC_COUNTER_RUBY"]);
			Assert.Equal(750L, GameSparksServer.Gold);
			Assert.NotEmpty(Directory.GetFiles(dataPath, "DLC_COUNTER_RUBY*", SearchOption.AllDirectories));

			Run("click SlotGrid/#50", "wait 1", "click MessageBox/OkayButton", "wait 1");
			// Only one of these counters can be owned, so a second purchase is refused.
			Assert.Equal("You already own the maximum amount of this item.", Text("MessageBoxNew/MessageText"));
			Run("click MessageBoxNew/OkayButton", "wait 1", "click SlotGrid/#4", "wait 1", "click MessageBox/OkayButton", "wait 1");
			// Slot #4 costs more than the 750 left, and the refusal leaves the gold unchanged.
			Assert.StartsWith("Insufficient Gold!", Text("MessageBoxNew/MessageText"));
			Assert.Equal(750L, GameSparksServer.Gold);

			Run("click MessageBoxNew/OkayButton", "wait 1", "click BankButton", "wait 2");
			// The bank's entries are read from its line in Screen; they list tokens and tickets
			// but not the counters bought.
			string bank = Screen().Split('\n').First(l => l.StartsWith("Dialog Bank:"));
			Assert.Contains("QtyText: \"9 x\"  NameText: \"Undo Token\"", bank);
			Assert.Contains("QtyText: \"1 x\"  NameText: \"Bronze League Ticket\"", bank);
			Assert.DoesNotContain("Ruby", bank);
		}

		[Fact]
		public void ChooseCounter_DraggedCountersAreSavedAndTheBoardUsesThem()
		{
			Run("click OkayButton", "click ChooseCounterButton", "wait 2");
			// The holder's first position is kept to check that the list is scrolled back when the
			// dialog opens again.
			Vector3 start = Find("CounterHolder").transform.localPosition;
			Run("drag Green(Clone) PlayerSlot", "drag Blue(Clone) AiSlot");
			Assert.Contains("#0 PlayerCounter: Green  #0 AiCounter: Blue", Screen());
			Run("click ChooseCounterDialog/OkayButton", "wait 2");
			// OK saves the player's counter image to playerCounter.png under dataPath.
			Assert.True(File.Exists(Path.Combine(dataPath, "playerCounter.png")));

			// a change that is cancelled is not kept; a list scrolled on opens again at its start
			Run("click ChooseCounterButton", "wait 2", "click NextButton", "wait 1", "drag Orange(Clone) PlayerSlot", "click ChooseCounterDialog/CancelButton", "wait 2");
			Run("click ChooseCounterButton", "wait 2");
			// The list opens again at its first position with Prev off, although Next was clicked
			// before the cancel.
			Assert.Equal(start, Find("CounterHolder").transform.localPosition);
			Assert.Contains("[PrevButton (off)]  [NextButton]", Screen());
			Run("click ChooseCounterDialog/CancelButton", "wait 2", "click SingleGameButton", "click StandardGame", "wait 2");
			// The game uses Green and Blue, so the cancelled Orange choice was dropped.
			Assert.Contains("you X (Green), computer O (Blue)", Screen());
		}

		// the LEDs lit on a volume meter
		static int Leds(string meter)
		{
			int n = 0;
			foreach (Transform t in Find(meter).transform)
				if (t.gameObject.activeSelf && t.GetComponent<Led>() != null) n++;
			return n;
		}

		static float Volume(string property)
		{
			// GetFloat's success result is not checked, so a parameter the mixer does not expose
			// goes unnoticed.
			SoundManager.instance.master.audioMixer.GetFloat(property, out float db);
			return db;
		}

		[Fact]
		public void Settings_VolumeStepsMuteSaveCancelAndRegionName()
		{
			Run("click OkayButton", "click ShowSettingsButton", "wait 1");
			Assert.Equal("Europe", Text("RegionText"));
			Assert.Equal(10, Leds("MusicVolumeMeter"));
			Run("click MusicVolumeMeter/VolDownButton", "click MusicVolumeMeter/VolDownButton", "click MusicVolumeMeter/VolDownButton");
			// Three steps down light 7 LEDs, which sets the music's mixer level to -24 dB.
			Assert.Equal(7, Leds("MusicVolumeMeter"));
			Assert.Equal(-24f, Volume("MusicVolume"));
			Run("click SaveButton", "wait 1");
			// Save stores the LED count, 7, not the dB value.
			Assert.Equal(7, PlayerPrefs.GetInt("MusicVolume"));

			Run("click ShowSettingsButton", "wait 1", "click SFXVolumeMeter/VolDownButton", "click UnMutedButton");
			// Muting drives the music to -80 dB and swaps the main menu's button to its muted
			// form.
			Assert.Equal(-80f, Volume("MusicVolume"));
			Assert.NotNull(Find("MainMenuMutedButton"));
			// Cancel undoes both the SFX step and the mute: SFX is back at 10 LEDs and the music
			// at its saved -24 dB.
			Run("click CancelButton", "wait 1", "click ShowSettingsButton", "wait 1");
			Assert.Equal(10, Leds("SFXVolumeMeter"));
			Assert.Equal(-24f, Volume("MusicVolume"));
			Assert.NotNull(Find("MainMenuUnMutedButton"));

			Run("click UnMutedButton", "click SaveButton", "wait 1");
			// Mute and save together store Muted as 1.
			Assert.Equal(1, PlayerPrefs.GetInt("Muted"));
			Run("click ShowSettingsButton", "wait 1", "click AbandonSeasonButton", "wait 1");
			Assert.Contains("Season abandoned", Log);
		}

		[Fact]
		public void Regions_ChoosingARegionSwitchesTheManagerAndCachesIt()
		{
			Run("click OkayButton", "click ShowSettingsButton", "wait 1", "click RegionButton", "wait 1");
			Assert.Contains("(x) Europe  ( ) Americas", Screen());
			// Choosing Americas replaces the manager, reconnects and authenticates, and caches the
			// new name in place of Europe.
			Run("click Americas", "click RegionDialog/OkButton", "wait 3");
			Assert.Equal("Americas", GameSparksManager.instance.name);
			Assert.True(GameSparks.Core.GS.Authenticated);
			Assert.Equal("Americas", PlayerPrefs.GetString("CachedGSManager"));
			Assert.Contains("successfully connected to the new region", Text("MessageBoxNew/MessageText"));
			Assert.Equal("Americas", Text("RegionText"));

			Reboot();
			// The restart reads the cached Americas rather than detecting Europe again.
			Assert.Equal("Americas", GameSparksManager.instance.name);
		}

		[Fact]
		public void Regions_DevelopmentModeUsesTheDevelopmentManager()
		{
			// a development build: the selector starts again with development mode on and no manager
			RegionSelector selector = UnityEngine.Object.FindObjectOfType<RegionSelector>();
			// The private field is set by reflection, and the manager is destroyed and the session
			// disconnected, so Start runs as on a first start.
			typeof(RegionSelector).GetField("developmentMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(selector, true);
			UnityEngine.Object.DestroyImmediate(GameSparksManager.instance.gameObject);
			GameSparks.Core.GS.Disconnect();
			// Start is private, so it is called by reflection; the wait lets the development
			// manager connect.
			typeof(RegionSelector).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(selector, null);
			Run("wait 3");

			Assert.Equal("Development", GameSparksManager.instance.name);
			Assert.True(GameSparks.Core.GS.Authenticated);
			Assert.Contains("development settings manager activated", Text("DebugText"));
		}

		[Fact]
		public void Small_AddGoldDebugLogSoundsAndImageUploadDownload()
		{
			Run("click OkayButton", "click AddCurrencyButton", "wait 1");
			// The start left 1100 gold, 1000 and the reward, so the button added 500.
			Assert.Equal(1600, GameSparksServer.Gold);
			Assert.Contains("added gold", Log);

			// the music loops from the start; the on-screen debug log clears after 10 seconds
			AudioSource music = SoundManager.instance.audioSourcePool[0];
			Assert.Equal("Jay_Jay", music.clip.name);
			Assert.True(music.loop && music.gameObject.activeSelf);
			Assert.NotEqual("", Text("DebugText"));
			// Debug text is shown at first and is empty after a 10-second wait.
			Run("wait 10");
			Assert.Equal("", Text("DebugText"));

			// a sound effect takes a free source for the clip's length
			Run("click SingleGameButton", "click StandardGame", "wait 2", "click StartGameButton");
			// The start sound holds an active source; after 2 seconds no active source plays it,
			// so that source was released.
			Assert.Contains(SoundManager.instance.audioSourcePool, s => s.gameObject.activeSelf && s.clip != null && s.clip.name == "StartGame");
			Run("wait 2");
			Assert.DoesNotContain(SoundManager.instance.audioSourcePool, s => s.gameObject.activeSelf && s.clip != null && s.clip.name == "StartGame");

			// an uploaded picture comes back by its id
			Texture2D tex = new Texture2D(4, 4) { name = "pic" };
			for (int x = 0; x < 4; x++)
				for (int y = 0; y < 4; y++)
					tex.SetPixel(x, y, Color.green);
			// Apply pushes the SetPixel changes into the texture before it is uploaded.
			tex.Apply();
			string uploaded = "";
			ImageManager.UploadImage(tex, r => uploaded = r);
			Run("wait 1");
			Assert.Equal(1, GameSparksServer.Uploads);
			Assert.Contains("uploadId", uploaded);
			// The upload's id is read from the log line UploadID: followed by the id.
			string id = System.Text.RegularExpressions.Regex.Match(Log, "UploadID: (\\S+)").Groups[1].Value;
			Sprite got = null;
			ImageManager.DownloadAFile(id, s => got = s);
			Run("wait 1");
			Assert.NotNull(got);
			// Pixel 2,2 lies inside the picture, so green there shows the pixels survived the
			// round trip.
			Assert.Equal(Color.green, got.texture.GetPixel(2, 2));

			// a refused upload answers null
			ImageManager manager = UnityEngine.Object.FindObjectOfType<ImageManager>();
			// The private coroutine is called with a path the file host refuses, then started as a
			// coroutine because Invoke only returns its IEnumerator.
			object upload = typeof(ImageManager).GetMethod("_uploadImage", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(manager, new object[] { "http://" + GameSparksServer.FileHost + "/upload/none", tex, (Action<string>)(r => uploaded = r) });
			manager.StartCoroutine((System.Collections.IEnumerator)upload);
			Run("wait 1");
			Assert.Null(uploaded);
		}

		[Fact]
		public void Small_NeedsConnectionAndConfirmationDialog()
		{
			// the league button needs the server: it turns off once the connection is lost
			Run("click OkayButton");
			Assert.Contains("[LeagueGameButton]", Screen());
			GameSparks.Core.GS.Disconnect();
			Run("wait 1");
			// Losing the connection turns the league button off within a second.
			Assert.Contains("[LeagueGameButton (off)]", Screen());

			// a confirmation dialog answers with the button pressed, once it has hidden
			GameObject go = new GameObject("ConfirmationDialog", typeof(RectTransform));
			go.SetActive(false);
			foreach (string name in new[] { "YesButton", "NoButton" })
				new GameObject(name, typeof(RectTransform), typeof(UnityEngine.UI.Button)).transform.SetParent(go.transform, false);
			go.AddComponent<TweenDialog>();
			ConfirmationDialog dialog = go.AddComponent<ConfirmationDialog>();
			go.SetActive(true);
			DialogResult? answer = null;
			dialog.ShowDialog(r => answer = r);
			Run("click NoButton");
			// The answer is still null right after the click; it arrives only after the dialog has
			// hidden, as the check after the wait shows.
			Assert.Null(answer);
			Run("wait 1");
			Assert.Equal(DialogResult.no, answer);
			Assert.False(go.activeSelf);
		}

		[Fact]
		public void Platform_DefaultPlatformSignsAndTimersFireUntilStopped()
		{
			var platform = GameSparksManager.instance.GetComponent<GameSparks.Platforms.DefaultPlatform>();
			// MakeHmac must give this fixed Base64 value for the given message and key.
			Assert.Equal("97yD9DBThCSxMpjmqm+xQ+9NWaFJRhdZl0edvC0aPNg=", platform.MakeHmac("The quick brown fox jumps over the lazy dog", "key"));

			// The controller is driven by calling Update by hand, so a timer fires only during an
			// Update.
			var controller = new GameSparks.Platforms.TimerController();
			controller.Initialize();
			GameSparks.Platforms.UnityTimer timer = new GameSparks.Platforms.UnityTimer(), slow = new GameSparks.Platforms.UnityTimer();
			timer.SetController(controller);
			slow.SetController(controller);
			int fired = 0, slowFired = 0;
			// intervals are in milliseconds, and a timer may stop itself when it fires
			timer.Initialize(1, () => { fired++; timer.Stop(); });
			slow.Initialize(1000, () => slowFired++);
			// After 2 ms the 1 ms timer is due and fires once, while the 1000 ms timer is not yet
			// due.
			System.Threading.Thread.Sleep(2);
			controller.Update();
			Assert.Equal(1, fired);
			Assert.Equal(0, slowFired);
			System.Threading.Thread.Sleep(2);
			controller.Update();
			// The first timer stopped itself in its callback, so a second due Update leaves it at
			// 1.
			Assert.Equal(1, fired);
		}
	}

	// the location service's lookup, on a device placed in Sydney
	public class LocationJobTests : Harness
	{
		/// <summary>
		/// The Harness is given the device's GPS position as latitude and longitude.
		/// </summary>
		public LocationJobTests() : base("-33.9,151.2") { }

		[Fact]
		public void Location_TheGpsCountryCodeLeadsToItsRegion()
		{
			string code = null;
			// GetCountryCode answers through its callback, so the wait lets the lookup finish; AU
			// then maps to the Oceania manager.
			Find("LocationService").GetComponent<TestLocationService>().GetCountryCode(c => code = c);
			Run("wait 2");
			Assert.Equal("AU", code);
			Assert.Equal("Oceania", RegionSelector.CountryCodeToGSManager(code).name);
		}
	}
}
