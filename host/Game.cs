// The console start's engine part: boots the game (registers the scenes, loads "Opening Menu") and
// carries out the player's commands: click, tap, pick, drag, wait, show and quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Connect4;

namespace Connect4Host
{
	public static class Game
	{
		// game time run after each command so that its effects show
		public const float CommandTime = 0.1f;
		// game time run after the first scene is loaded, so that start-up settles
		public const float BootTime = 1f;

		public static void Boot()
		{
			Engine.Reset();
			MenuScene.Forget();
			GameSparks.Core.GS.Reset();
			GameSparks.Server.GameSparksServer.Reset();
			GameSparks.Server.GameSparksServer.Register();
			Geocoding.GeocodingServer.Register();
			SceneManager.RegisterScene("Opening Menu", MenuScene.Build);
			SceneManager.RegisterScene("Single Player Game", GameScenes.BuildSingle);
			SceneManager.RegisterScene("League Game", GameScenes.BuildLeague);
			SceneManager.LoadScene("Opening Menu");
			Engine.Frame();
			Engine.Run(BootTime);
		}

		// Carries out one command line. What a script throws is logged and play goes on, as in Unity.
		public static void Command(string line)
		{
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		static void Run(string line)
		{
			List<string> words = Split(line);
			if (words.Count == 0)
				return;
			string command = words[0].ToLowerInvariant();
			words.RemoveAt(0);
			switch (command)
			{
				case "click":
					if (Need(words, 1, "click NAME")) Click(string.Join(" ", words));
					break;
				case "tap":
					int column;
					if (Need(words, 1, "tap COLUMN") && Number(words[0], out column)) Tap(column);
					break;
				case "pick":
					int index;
					if (Need(words, 2, "pick NAME INDEX") && Number(words[words.Count - 1], out index))
						Pick(string.Join(" ", words.GetRange(0, words.Count - 1)), index);
					break;
				case "drag":
					if (words.Count != 2) Say("Usage: drag FROM TO (quote names with spaces)");
					else Drag(words[0], words[1]);
					break;
				case "wait":
					float seconds;
					if (Need(words, 1, "wait SECONDS") && float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
						Engine.Run(seconds);
					else if (words.Count > 0) Say("Not a number of seconds: " + words[0]);
					return;
				case "show":
					Show();
					return;
				case "quit":
					Application.Quit();
					return;
				default:
					Say("Unknown command: " + command + " (click NAME | tap COLUMN | pick NAME INDEX | drag FROM TO | wait SECONDS | show | quit)");
					return;
			}
			Engine.Run(CommandTime);
		}

		static void Say(string text)
		{
			Console.Out.WriteLine(text);
		}

		static bool Need(List<string> words, int count, string usage)
		{
			if (words.Count >= count)
				return true;
			Say("Usage: " + usage);
			return false;
		}

		static bool Number(string word, out int value)
		{
			if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
				return true;
			Say("Not a number: " + word);
			return false;
		}

		// words, with "quoted words" kept together
		static List<string> Split(string line)
		{
			List<string> words = new List<string>();
			StringBuilder word = null;
			bool quoted = false;
			foreach (char c in line.Trim())
			{
				if (c == '"')
				{
					quoted = !quoted;
					if (word == null) word = new StringBuilder();
				}
				else if (char.IsWhiteSpace(c) && !quoted)
				{
					if (word != null) words.Add(word.ToString());
					word = null;
				}
				else (word = word ?? new StringBuilder()).Append(c);
			}
			if (word != null) words.Add(word.ToString());
			return words;
		}

		// --- finding objects ---

		// Active objects front-most last: the roots by their canvas's sorting order, each tree in
		// hierarchy order (a later sibling is drawn over an earlier one).
		static List<GameObject> Ordered()
		{
			List<GameObject> roots = Engine.AllObjects().FindAll(go => go.transform.parent == null && go.activeInHierarchy);
			List<GameObject> sorted = new List<GameObject>();
			foreach (GameObject root in roots)
			{
				int i = sorted.Count;
				while (i > 0 && Order(sorted[i - 1]) > Order(root)) i--;
				sorted.Insert(i, root);
			}
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in sorted)
				Walk(root.transform, list);
			return list;
		}

		static int Order(GameObject root)
		{
			Canvas canvas = root.GetComponent<Canvas>();
			return canvas != null ? canvas.sortingOrder : 0;
		}

		static void Walk(Transform t, List<GameObject> list)
		{
			if (!t.gameObject.activeSelf)
				return;
			list.Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++)
				Walk(t.GetChild(i), list);
		}

		// The front-most active object with that name, or path A/B/C (each part the parent of the
		// next; "#N" is the child at index N), that passes the filter.
		public static GameObject Find(string path, Func<GameObject, bool> filter = null)
		{
			string[] parts = path.Split('/');
			GameObject found = null;
			foreach (GameObject go in Ordered())
			{
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 1; i >= 0 && match; i--, t = t == null ? null : t.parent)
					match = t != null && Part(t, parts[i]);
				if (match && (filter == null || filter(go)))
					found = go;
			}
			return found;
		}

		static bool Part(Transform t, string part)
		{
			int index;
			if (part.StartsWith("#") && int.TryParse(part.Substring(1), out index))
				return t.parent != null && t.GetSiblingIndex() == index;
			return t.name == part;
		}

		// the handlers of type T on go or, if none, on its nearest parent that has one (as Unity's
		// event system sends them)
		static List<T> Handlers<T>(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				List<T> list = new List<T>();
				foreach (T h in t.GetComponents<T>())
					if (!(h is Behaviour b) || b.isActiveAndEnabled) list.Add(h);
				if (list.Count > 0)
					return list;
			}
			return new List<T>();
		}

		static bool Clickable(GameObject go)
		{
			return go.GetComponent<Button>() != null || go.GetComponent<Toggle>() != null || Handlers<IPointerClickHandler>(go).Count > 0;
		}

		// --- commands ---

		static void Click(string name)
		{
			GameObject go = Find(name, Clickable);
			if (go == null)
			{
				Say(Find(name) == null ? "No active object named " + name : "Nothing to click on " + name);
				return;
			}
			Button button = go.GetComponent<Button>();
			Toggle toggle = go.GetComponent<Toggle>();
			if (button != null)
			{
				if (button.IsInteractable()) button.onClick.Invoke();
				else Say(name + " is not interactable");
			}
			else if (toggle != null)
			{
				if (!toggle.IsInteractable()) Say(name + " is not interactable");
				else if (toggle.isOn) Say(name + " is already on");
				else toggle.isOn = true;
			}
			else
			{
				PointerEventData data = new PointerEventData(null) { position = go.transform.position };
				foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(go))
					h.OnPointerClick(data);
			}
		}

		static void Tap(int column)
		{
			GameObject go = GameObject.Find("Board");
			CounterBoard board = go != null ? go.GetComponent<CounterBoard>() : null;
			if (board == null || board.m_BoardSpaces == null)
			{
				Say("There is no board here");
				return;
			}
			if (column < 0 || column >= board.width)
			{
				Say("There is no column " + column + " (0-" + (board.width - 1) + ")");
				return;
			}
			SinglePlayerGameManager manager = SinglePlayerGameManager.instance;
			if (manager == null || !manager.enabled || !manager.waitingForMove || manager.playerType != PlayerType.human)
				Say("It is not your move");
			else if (!board.HumanCanDrop(column))
				Say("Column " + column + " is full");
			board.m_BoardSpaces[column, 0].OnPointerClick(new PointerEventData(null));
		}

		static void Pick(string name, int index)
		{
			GameObject go = Find(name, g => g.GetComponentInChildren<Dropdown>() != null);
			if (go == null)
			{
				Say("No active dropdown named " + name);
				return;
			}
			Dropdown dropdown = go.GetComponentInChildren<Dropdown>();
			if (index < 0 || index >= dropdown.options.Count) Say(name + " has no option " + index + " (0-" + (dropdown.options.Count - 1) + ")");
			else if (!dropdown.IsInteractable()) Say(name + " is not interactable");
			else dropdown.value = index;
		}

		static void Drag(string fromName, string toName)
		{
			GameObject from = Find(fromName, g => Handlers<IBeginDragHandler>(g).Count > 0 || Handlers<IDragHandler>(g).Count > 0);
			GameObject to = Find(toName, g => Handlers<IDropHandler>(g).Count > 0);
			if (from == null || to == null)
			{
				Say(from == null ? "Nothing to drag named " + fromName : "Nowhere to drop named " + toName);
				return;
			}
			PointerEventData data = new PointerEventData(null) { pointerDrag = from, position = from.transform.position, dragging = true };
			foreach (IBeginDragHandler h in Handlers<IBeginDragHandler>(from)) h.OnBeginDrag(data);
			data.position = to.transform.position;
			foreach (IDragHandler h in Handlers<IDragHandler>(from)) h.OnDrag(data);
			data.pointerEnter = to;
			foreach (IPointerEnterHandler h in Handlers<IPointerEnterHandler>(to)) h.OnPointerEnter(data);
			foreach (IDropHandler h in Handlers<IDropHandler>(to)) h.OnDrop(data);
			data.dragging = false;
			foreach (IEndDragHandler h in Handlers<IEndDragHandler>(from)) h.OnEndDrag(data);
		}

		// --- show ---

		static object Get(object target, string field)
		{
			return Build.Field(target, field)?.GetValue(target);
		}

		// the rects that TweenDialogFaders move while their own objects only darken the background
		static Dictionary<GameObject, TweenDialog> fadedRects = new Dictionary<GameObject, TweenDialog>();

		static bool IsDialog(GameObject go)
		{
			if (fadedRects.ContainsKey(go))
				return true;
			TweenDialog tween = go.GetComponent<TweenDialog>();
			if (tween != null)
				return !fadedRects.ContainsValue(tween);
			return go.GetComponent<TweenScaleDialog>() != null || go.GetComponent<TweenDialogTest>() != null
				|| go.GetComponent<OpponentSkillDetailsWindow>() != null || go.GetComponent<LocationDetectionProgressDialog>() != null;
		}

		// an active dialog is hidden while it waits, out of sight, for its first show
		static bool Hidden(GameObject go)
		{
			TweenDialog tween;
			if (fadedRects.TryGetValue(go, out tween))
				return !tween.gameObject.activeInHierarchy || go.transform.localPosition == (Vector3)Get(tween, "hidePos");
			tween = go.GetComponent<TweenDialog>();
			if (tween != null)
			{
				Transform rect = Get(tween, "rect") as Transform;
				return rect != null && rect.localPosition == (Vector3)Get(tween, "hidePos");
			}
			TweenScaleDialog scale = go.GetComponent<TweenScaleDialog>();
			return scale != null && scale.transform.localScale == Vector3.zero;
		}

		public static void Show()
		{
			Say("Scene: " + SceneManager.GetActiveScene().name);
			fadedRects.Clear();
			foreach (GameObject go in Engine.AllObjects())
			{
				TweenDialogFader fader = go.GetComponent<TweenDialogFader>();
				Transform rect = fader != null ? Get(fader, "tweenRect") as Transform : null;
				if (rect != null && rect != go.transform)
					fadedRects[rect.gameObject] = fader;
			}
			List<string> screen = new List<string>();
			List<GameObject> dialogs = new List<GameObject>();
			foreach (GameObject root in Engine.AllObjects())
				if (root.transform.parent == null && root.activeInHierarchy && root.GetComponent<Canvas>() != null)
					Items(root.transform, screen, dialogs);
			if (screen.Count > 0)
				Say("Screen: " + string.Join("  ", screen));
			foreach (GameObject dialog in dialogs)
			{
				List<string> items = new List<string>();
				List<GameObject> nested = new List<GameObject>();
				for (int i = 0; i < dialog.transform.childCount; i++)
					Items(dialog.transform.GetChild(i), items, nested);
				Say("Dialog " + dialog.name + ": " + string.Join("  ", items));
				foreach (GameObject n in nested)
				{
					items.Clear();
					for (int i = 0; i < n.transform.childCount; i++)
						Items(n.transform.GetChild(i), items, new List<GameObject>());
					Say("  Dialog " + n.name + ": " + string.Join("  ", items));
				}
			}
			ShowBoard();
		}

		// what an object and its children show, its open dialogs apart
		static void Items(Transform t, List<string> items, List<GameObject> dialogs)
		{
			GameObject go = t.gameObject;
			if (!go.activeSelf)
				return;
			if (IsDialog(go))
			{
				if (!Hidden(go))
					dialogs.Add(go);
				return;
			}
			string item = Item(go);
			if (item != null)
				items.Add(item);
			for (int i = 0; i < t.childCount; i++)
				Items(t.GetChild(i), items, dialogs);
		}

		static string Item(GameObject go)
		{
			TMP_Text tmp = go.GetComponent<TMP_Text>();
			Text text = go.GetComponent<Text>();
			string s = tmp != null ? tmp.text : text != null ? text.text : null;
			if (!string.IsNullOrEmpty(s))
				return go.name + ": \"" + s.Replace("\r", "").Replace("\n", "\\n") + "\"";
			Button button = go.GetComponent<Button>();
			if (button != null)
				return "[" + go.name + (button.IsInteractable() ? "]" : " (off)]");
			Toggle toggle = go.GetComponent<Toggle>();
			if (toggle != null)
				return (toggle.isOn ? "(x) " : "( ) ") + go.name + (toggle.IsInteractable() ? "" : " (locked)");
			Dropdown dropdown = go.GetComponent<Dropdown>();
			if (dropdown != null && dropdown.options.Count > 0)
				return go.name + ": <" + dropdown.options[dropdown.value].text + "> (" + dropdown.value + " of 0-" + (dropdown.options.Count - 1) + ")";
			if (go.GetComponent<VolumeMeter>() != null)
				return go.name + ": " + go.GetComponentsInChildren<Led>().Length + " LEDs";
			Image image = go.GetComponent<Image>();
			if (image != null && (go.GetComponent<DraggableCounter>() != null || go.transform.parent != null && go.transform.parent.GetComponent<DroppableImage>() != null))
				return "#" + go.transform.GetSiblingIndex() + " " + go.name + ": " + CounterName(image.sprite);
			return null;
		}

		// the name of a counter's art: its colour among the default counters
		static string CounterName(Sprite sprite)
		{
			if (sprite == null || sprite.texture == null)
				return "none";
			Texture2D tex = sprite.texture;
			Color c = tex.GetPixel(tex.width / 2, tex.height / 2);
			for (int i = 0; i < MenuScene.CounterColours.Length; i++)
			{
				Color d = MenuScene.CounterColours[i];
				if (Mathf.Abs(c.r - d.r) < 0.02f && Mathf.Abs(c.g - d.g) < 0.02f && Mathf.Abs(c.b - d.b) < 0.02f)
					return MenuScene.CounterNames[i];
			}
			return string.IsNullOrEmpty(sprite.name) ? "custom" : sprite.name;
		}

		static void ShowBoard()
		{
			GameObject go = GameObject.Find("Board");
			CounterBoard board = go != null ? go.GetComponent<CounterBoard>() : null;
			if (board == null || board.m_BoardSpaces == null)
				return;
			SinglePlayerGameManager manager = SinglePlayerGameManager.instance;
			StringBuilder s = new StringBuilder();
			if (manager != null && manager.gameMode != null && manager.opponent != null)
				s.Append(manager.gameMode.GetDisplayName() + " against " + manager.opponent.name + "; ");
			s.Append("you X (" + CounterName(board.humanCounter) + "), computer O (" + CounterName(board.computerCounter) + ")");
			if (manager != null && manager.winner != GameStatus.noWinner)
				s.Append("; result: " + manager.winner);
			else if (manager != null && manager.enabled)
				s.Append(manager.playerType == PlayerType.human ? "; your move" : "; computer's move");
			Say("Board: " + s);
			for (int y = board.height - 1; y >= 0; y--)
			{
				s.Clear();
				for (int x = 0; x < board.width; x++)
				{
					int player = board.m_BoardSpaces[x, y].playerNumber;
					s.Append(player == 0 ? " X" : player == 1 ? " O" : " .");
				}
				Say(" " + s);
			}
			s.Clear();
			for (int x = 0; x < board.width; x++)
				s.Append(" " + x);
			Say(" " + s);
			if (manager != null && (manager.winner == GameStatus.humanWin || manager.winner == GameStatus.computerWin))
			{
				s.Clear();
				foreach (Connect4.Vector2Int v in board.winningLine)
					s.Append(" (" + v.x + "," + v.y + ")");
				Say("Winning line:" + s);
			}
		}
	}
}
