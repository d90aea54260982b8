// The "Opening Menu" scene as its scene file held it: the main menu and its dialogs, the region
// selector with its GameSparks managers, and the singletons kept across scenes.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Connect4;
using GameSparks.Platforms;
using static Connect4Host.Build;

namespace Connect4Host
{
	/// <summary>
	/// Builds the opening menu's objects under fixed names, wires their fields through Set and
	/// hands prefab templates and shared managers from one helper to another. Build is the one
	/// public entry, and it calls its helpers in an order that this wiring depends on.
	/// </summary>
	static class MenuScene
	{
		// what the game's asset files held, made once per boot
		static AudioMixer mixer;
		/// <summary>
		/// Parallel to CounterColours: index i names counter i and picks its colour, so the two
		/// arrays must keep the same length and order. Index 0 (Red) is the player's starting
		/// counter and 1 (Yellow) the AI's, as ChooseCounter wires them.
		/// </summary>
		public static readonly string[] CounterNames = { "Red", "Yellow", "Green", "Blue", "Purple", "Orange" };
		public static readonly Color[] CounterColours = { Color.red, Color.yellow, Color.green, Color.blue, new Color(0.5f, 0f, 0.5f), new Color(1f, 0.5f, 0f) };
		/// <summary>
		/// Regions makes one toggle and one inactive GameSparks manager prefab for each entry, in
		/// this order, each named after its region.
		/// </summary>
		static readonly string[] regions = { "Europe", "Americas", "Oceania", "Asia", "Africa", "China" };

		/// <summary>
		/// Clears the mixer so that the next Build, through Singletons, makes a new one with its
		/// three groups instead of reusing this one.
		/// </summary>
		public static void Forget()
		{
			mixer = null;
		}

		/// <summary>
		/// Makes a new sprite on each call from the counter's name and colour; an index outside 0
		/// to 5 throws at the array lookup.
		/// </summary>
		public static Sprite CounterSprite(int i)
		{
			return Blank(CounterNames[i], CounterColours[i], 16);
		}

		/// <summary>
		/// NewPrefabHolder comes first because later helpers put templates under prefabs.
		/// Singletons must run before Settings, whose volume meters read mixer. The two main-menu
		/// mute buttons are made before Settings so they can be passed in, and MessageBoxes runs
		/// before Regions because the selector is given that box.
		/// </summary>
		public static void Build()
		{
			NewPrefabHolder();
			Singletons();

			Transform menu = Ui("MainMenu", null, typeof(Canvas), typeof(CanvasScaler), typeof(ScaleCanvas), typeof(MainMenu)).transform;
			Tmp("GameSparksManagerStatusText", menu);
			Btn("SingleGameButton", menu);
			Btn("LeagueGameButton", menu).gameObject.AddComponent<NeedsConnection>();
			Btn("ChooseCounterButton", menu);
			Btn("ShowStoreButton", menu).gameObject.AddComponent<NeedsConnection>();
			Btn("ShowSettingsButton", menu);
			Btn("AddCurrencyButton", menu).gameObject.AddComponent<NeedsConnection>();
			// Kept so that Settings can hand this muted and unmuted pair to the settings dialog
			// along with the dialog's own pair.
			Button mainMuted = Btn("MainMenuMutedButton", menu);
			Button mainUnMuted = Btn("MainMenuUnMutedButton", menu);
			Btn("ExitButton", menu);

			// Each panel gets its listed buttons in order and then a CloseButton, for example
			// StandardGame, TimedGame, TimedTurnsGame, CloseButton.
			ButtonsPanel("SingleGamesButtonPanel", menu, typeof(SingleGamessButtonPanel), "StandardGame", "TimedGame", "TimedTurnsGame");
			ButtonsPanel("LeagueGamesButtonPanel", menu, typeof(LeagueGamesButtonPanel), "StartSeason", "ContinueSeason", "LeagueTable");

			StoreAndBank(menu);
			Settings(menu, mainMuted, mainUnMuted);
			ChooseCounter(menu);
			MessageBox messageBox = MessageBoxes(menu);
			Regions(menu, messageBox);

			// the leagues, for the league table the menu shows
			GameScenes.LeagueManager();
		}

		/// <summary>
		/// Makes the parentless objects: the fader, the sound manager, the game modes with their
		/// timers, the image and DLC managers, the debug canvas and the league table dialog. Only
		/// the mixer is reused between builds; every other object here is created again on each
		/// call.
		/// </summary>
		static void Singletons()
		{
			// Reused while set; Forget clears it so that the next build starts with a new mixer.
			if (mixer == null)
			{
				mixer = new AudioMixer { name = "Mixer" };
				mixer.AddGroup("Master");
				mixer.AddGroup("Music");
				mixer.AddGroup("SFX");
			}

			GameObject fader = Ui("Fader", null, typeof(Canvas), typeof(Fader));
			GameObject fadePanel = Ui("FadePanel", fader.transform, typeof(Image), typeof(CanvasGroup));
			// The fade panel starts fully transparent and inactive, and the fader is then given
			// its CanvasGroup.
			fadePanel.GetComponent<CanvasGroup>().alpha = 0f;
			fadePanel.SetActive(false);
			Set(fader.GetComponent<Fader>(), "canvasGroup", fadePanel.GetComponent<CanvasGroup>());

			SoundManager sound = Obj("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
			// Takes the first group that matches Master, so this relies on the Master group being
			// added above.
			sound.master = mixer.FindMatchingGroups("Master")[0];
			sound.clips = new AudioClip[] {
				Clip("Jay_Jay", 120f), Clip("StartGame", 1f), Clip("DropCounter", 0.5f), Clip("Pop", 0.25f),
				Clip("Win", 2f), Clip("Lose", 2f), Clip("Undo", 0.5f)
			};

			GameObject modes = Obj("GameModeManager", null, typeof(GameModeManager));
			// One MissedTurn sprite renderer under the mode manager is shared: both the Timed
			// Turns mode and the manager itself are given it.
			SpriteRenderer missedTurn = Obj("MissedTurn", modes.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			missedTurn.sprite = Blank("MissedTurn");
			TimedTurnsGameMode timedTurns = Obj("Timed Turns", modes.transform, typeof(TimedTurnsGameMode)).GetComponent<TimedTurnsGameMode>();
			Set(timedTurns, "missedTurnSprite", missedTurn);
			// The modes go in the order Standard, Timed Game, Timed Turns. Only the two timed
			// modes get TimerSettings, and each one's modeName matches its mode's object name.
			modes.GetComponent<GameModeManager>().gameModes = new GameMode[] {
				Obj("Standard", modes.transform, typeof(StandardGameMode)).GetComponent<StandardGameMode>(),
				Obj("Timed Game", modes.transform, typeof(TimedGameMode)).GetComponent<TimedGameMode>(),
				timedTurns
			};
			Set(modes.GetComponent<GameModeManager>(), "timerSettings", new TimerSettings[] {
				Timer(modes.transform, "Timed Game", GameScenes.TimedGameSeconds),
				Timer(modes.transform, "Timed Turns", GameScenes.TimedTurnSeconds)
			});
			Set(modes.GetComponent<GameModeManager>(), "missedTurnSprite", missedTurn);

			Obj("ImageManager", null, typeof(ImageManager));
			Obj("DLCManager", null, typeof(DLCManager));

			GameObject debug = Ui("AndroidDebug", null, typeof(Canvas), typeof(AndroidDebug));
			Txt("DebugText", debug.transform);

			Transform tableCanvas = Ui("LeagueTableCanvas", null, typeof(Canvas)).transform;
			GameObject table = Ui("LeagueTableDialog", tableCanvas, typeof(LeagueTableDialog));
			Tween(table, false);
			// The table dialog's default canvas is its own parentless canvas, made just above.
			Set(table.GetComponent<LeagueTableDialog>(), "defaultCanvas", tableCanvas.GetComponent<Canvas>());
			Tmp("InfoText", table.transform);
			Tmp("InfoText2", table.transform);
			Btn("CloseButton", table.transform);
		}

		/// <summary>
		/// Makes a TimerSettings object named after the mode plus " Timer", for example "Timed Game
		/// Timer", under the given parent. It is given the mode's name and the array of seconds
		/// passed in from GameScenes.
		/// </summary>
		static TimerSettings Timer(Transform parent, string mode, int[] seconds)
		{
			TimerSettings t = Obj(mode + " Timer", parent, typeof(TimerSettings)).GetComponent<TimerSettings>();
			t.modeName = mode;
			t.timerValues = seconds;
			return t;
		}

		static void ButtonsPanel(string name, Transform parent, Type panel, params string[] buttons)
		{
			Transform t = Ui(name, parent, typeof(TweenScaleDialog), panel).transform;
			foreach (string b in buttons)
				Btn(b, t);
			Btn("CloseButton", t);
		}

		static void StoreAndBank(Transform menu)
		{
			// the store's slot: a button with the good's picture, name and cost
			GameObject slot = Ui("StoreItemSlot", prefabs, typeof(Button), typeof(StoreItemSlot));
			Set(slot.GetComponent<StoreItemSlot>(), "image", Img("Image", slot.transform));
			Tmp("NameText", slot.transform);
			Tmp("CostText", slot.transform);

			// the bank's row: an owned good and how many
			GameObject row = Ui("BankCurrencyItem", prefabs, typeof(BankCurrencyItem));
			Img("IconImage", row.transform);
			Tmp("IconText", row.transform);
			Tmp("QtyText", row.transform);
			Tmp("NameText", row.transform);
			Tmp("DescriptionText", row.transform);

			// the store hides itself once it has filled its slots, so its tween leaves it awake
			GameObject store = Dialog("Store", menu, false, typeof(Store));
			Img("Panel", store.transform);
			Tmp("GoldTotalText", store.transform);
			Txt("UndoesTotalText", store.transform);
			// The store is given this SlotGrid child's transform as the holder for its slots.
			Set(store.GetComponent<Store>(), "slotGrid", Ui("SlotGrid", store.transform).transform);
			Set(store.GetComponent<Store>(), "itemSlotPrefab", slot.GetComponent<StoreItemSlot>());
			Btn("PrevPageButton", store.transform);
			Btn("NextPageButton", store.transform);
			Btn("BankButton", store.transform);
			Btn("CloseButton", store.transform);

			GameObject bank = Dialog("Bank", menu, false, typeof(Bank));
			Set(bank.GetComponent<Bank>(), "bankCurrencyItemPrefab", row.GetComponent<BankCurrencyItem>());
			Tmp("GoldTotalText", bank.transform);
			Ui("List", bank.transform, typeof(VerticalLayoutGroup));
			Btn("CloseButton", bank.transform);
		}

		static void Settings(Transform menu, Button mainMuted, Button mainUnMuted)
		{
			GameObject go = Dialog("SettingsDialog", menu, true, typeof(SettingsDialog));
			SettingsDialog settings = go.GetComponent<SettingsDialog>();
			Txt("RegionText", go.transform);
			// Two meters, music then SFX, each given the name of the mixer property it drives;
			// both get the same mixer from Singletons.
			Set(settings, "meters", new VolumeMeter[] { Meter("MusicVolumeMeter", go.transform, settings, "MusicVolume"), Meter("SFXVolumeMeter", go.transform, settings, "SFXVolume") });
			Set(settings, "mutedButton", Btn("MutedButton", go.transform));
			Set(settings, "unMutedButton", Btn("UnMutedButton", go.transform));
			// The main menu's pair is set as well as the dialog's own, so the dialog holds both
			// mute pairs.
			Set(settings, "mainMenuMutedButton", mainMuted);
			Set(settings, "mainMenuUnMutedButton", mainUnMuted);
			Btn("RegionButton", go.transform);
			Btn("AbandonSeasonButton", go.transform);
			Btn("CancelButton", go.transform);
			Btn("SaveButton", go.transform);
		}

		/// <summary>
		/// mixer must already exist when this runs, so Singletons has to come first; a meter built
		/// before that would be given null.
		/// </summary>
		static VolumeMeter Meter(string name, Transform parent, SettingsDialog settings, string property)
		{
			VolumeMeter meter = Ui<VolumeMeter>(name, parent);
			Set(meter, "settingsDialog", settings);
			Set(meter, "mixer", mixer);
			Set(meter, "volumePropertyName", property);
			Set(meter, "maxDB", 0);
			Btn("VolDownButton", meter.transform);
			Btn("VolUpButton", meter.transform);
			// Ten LEDs, Led0 through Led9, are added as children after the two buttons.
			for (int i = 0; i < 10; i++)
				Ui("Led" + i, meter.transform, typeof(Image), typeof(Led));
			return meter;
		}

		static void ChooseCounter(Transform menu)
		{
			// Makes one draggable counter template for each entry in CounterNames, six in all,
			// under prefabs. Each has its coloured sprite and new drag events with no listeners,
			// and the dialog receives them in CounterNames order.
			DraggableCounter[] defaults = new DraggableCounter[CounterNames.Length];
			for (int i = 0; i < defaults.Length; i++)
			{
				GameObject c = Ui(CounterNames[i], prefabs, typeof(Image), typeof(DraggableCounter));
				c.GetComponent<Image>().sprite = CounterSprite(i);
				DraggableCounter d = c.GetComponent<DraggableCounter>();
				d.onBeginDrag = new DraggableCounterBeginDragEvent();
				d.onDrag = new DraggableCounterDragEvent();
				d.onEndDrag = new DraggableCounterEndDragEvent();
				defaults[i] = d;
			}

			// it hides itself in Start, so its tween leaves it awake
			GameObject go = Dialog("ChooseCounterDialog", menu, false, typeof(ChooseCounterDialog));
			ChooseCounterDialog dialog = go.GetComponent<ChooseCounterDialog>();
			Set(dialog, "tweenDialog", go.GetComponent<TweenDialog>());
			dialog.defaultCounters = defaults;
			// Locked counters show a grey sprite made here, not one of the six counter colours.
			Set(dialog, "lockedCounter", Blank("Locked", Color.gray, 16));
			Ui("CounterHolder", go.transform, typeof(VerticalLayoutGroup));
			Btn("PrevButton", go.transform);
			Btn("NextButton", go.transform);
			// The player slot starts showing colour 0 (Red) and the AI slot colour 1 (Yellow).
			DropSlot("PlayerSlot", "PlayerCounter", go.transform, dialog, 0);
			DropSlot("AiSlot", "AiCounter", go.transform, dialog, 1);
			Img("DragCounter", go.transform);
			Btn("StoreButton", go.transform);
			Btn("CancelButton", go.transform);
			Btn("OkayButton", go.transform);
		}

		// a slot the counters are dropped on, its onDrop wired to the dialog as the scene wired it
		static void DropSlot(string name, string counter, Transform parent, ChooseCounterDialog dialog, int colour)
		{
			GameObject slot = Ui(name, parent, typeof(Image), typeof(DroppableImage));
			Img(counter, slot.transform, CounterSprite(colour));
			DroppableImage drop = slot.GetComponent<DroppableImage>();
			drop.onDrop = new DroppableImageDropEvent();
			drop.onDrop.AddListener(dialog.OnDrop);
		}

		static MessageBox MessageBoxes(Transform menu)
		{
			// The text and image templates sit under prefabs. The box receives them along with two
			// standard sprites: Cross, then a yellow GoldCoin.
			Text textPrefab = Txt("Text", prefabs);
			GameObject imagePrefab = Ui("Image", prefabs, typeof(Image), typeof(LayoutElement));

			// MessageBox gets ready on its first show, so it stays awake (out of sight) until then
			GameObject box = Dialog("MessageBox", menu, false, typeof(MessageBox));
			Txt("TitleText", box.transform);
			Ui("Content", box.transform, typeof(VerticalLayoutGroup));
			Btn("OkayButton", box.transform);
			Btn("CancelButton", box.transform);
			Set(box.GetComponent<MessageBox>(), "textPrefab", textPrefab);
			Set(box.GetComponent<MessageBox>(), "imagePrefab", imagePrefab.GetComponent<Image>());
			Set(box.GetComponent<MessageBox>(), "stdImages", new Sprite[] { Blank("Cross"), Blank("GoldCoin", Color.yellow) });

			GameScenes.MessageBoxNew(menu);
			return box.GetComponent<MessageBox>();
		}

		/// <summary>
		/// messageBox is the box from MessageBoxes. The selector also gets two parentless managers,
		/// RegionDetection and Development, both left inactive by Manager, and has developmentMode
		/// turned off.
		/// </summary>
		static void Regions(Transform menu, MessageBox messageBox)
		{
			GameObject go = Ui("RegionSelector", menu, typeof(RegionSelector));
			RegionSelector selector = go.GetComponent<RegionSelector>();
			Set(selector, "developmentMode", false);
			Set(selector, "messageBox", messageBox);
			Set(selector, "initialManager", Manager("RegionDetection", null).GetComponent<GameSparksManager>());
			Set(selector, "developmentManager", Manager("Development", null).GetComponent<GameSparksManager>());

			// the darkening panel fades; the dialog beside it (its tween rect) only moves out of sight,
			// so the region buttons stay awake for the selector's Update
			GameObject block = Ui("RegionBlockPanel", go.transform, typeof(Image), typeof(TweenDialogFader));
			GameObject panel = Ui("RegionDialog", go.transform);
			// The fader's tween rect is the region dialog panel, and its block panel is its own
			// object.
			Set(block.GetComponent<TweenDialogFader>(), "tweenRect", panel.transform);
			Set(block.GetComponent<TweenDialogFader>(), "blockPanel", block.transform);
			Tween(block, true);
			Set(block.GetComponent<TweenDialogFader>(), "bringToFront", false);
			ToggleGroup group = Ui<ToggleGroup>("Regions", panel.transform);
			// Lets every toggle be off, so no region has to be selected at the start.
			group.allowSwitchOff = true;
			foreach (string region in regions)
			{
				// Each region's toggle joins the group and is given an inactive manager prefab of
				// the same name, kept under prefabs.
				GameObject button = Ui(region, group.transform, typeof(Toggle), typeof(RegionRadioButton));
				button.GetComponent<Toggle>().group = group;
				GameObject prefab = Manager(region, prefabs);
				Set(button.GetComponent<RegionRadioButton>(), "gsManagerPrefab", prefab.GetComponent<GameSparksManager>());
			}
			Btn("OkButton", panel.transform);

			// the location service and its progress dialog
			GameObject location = Ui("LocationService", menu, typeof(TestLocationService));
			GameObject progress = Ui("LocationDetectionProgressDialog", menu, typeof(LocationDetectionProgressDialog));
			Set(progress.GetComponent<LocationDetectionProgressDialog>(), "progressBar", Img("ProgressBar", progress.transform));
			Txt("SuccessText", progress.transform, "Location found!");
			// The progress dialog gets its progress bar and success text and is hidden before the
			// location service is given it.
			progress.SetActive(false);
			Set(location.GetComponent<TestLocationService>(), "progDlg", progress.GetComponent<LocationDetectionProgressDialog>());
		}

		// A GameSparks manager for one region: inactive until the region selector enables it.
		static GameObject Manager(string region, Transform parent)
		{
			GameObject go = Obj(region, parent, typeof(GameSparksManager), typeof(DefaultPlatform), typeof(GameSparksUnity));
			// Each manager gets its own settings instance named after its region, but every
			// manager gets the same API key and secret.
			GameSparksSettings settings = ScriptableObject.CreateInstance<GameSparksSettings>();
			settings.name = region;
			settings.ApiKey = "c4-local";
			settings.ApiSecret = "c4-local-secret";
			go.GetComponent<GameSparksUnity>().settings = settings;
			// Deactivated only after its settings asset is attached, so the manager already holds
			// its settings before anything enables it.
			go.SetActive(false);
			return go;
		}
	}
}
