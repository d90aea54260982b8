// Stand-in for Unity's UI (UnityEngine.UI), for the .NET build: graphics only hold what is set;
// Button, Toggle (with ToggleGroup) and Dropdown raise their events as Unity's do. The host
// clicks through IPointerClickHandler (or onClick.Invoke / isOn / value directly).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public abstract class Graphic : UIBehaviour {
		public virtual Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic {
		float fill = 1f;

		public Sprite sprite { get; set; }
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
		public Texture mainTexture { get { return sprite == null ? null : sprite.texture; } }
	}

	public class Text : MaskableGraphic {
		public virtual string text { get; set; } = "";
		public int fontSize { get; set; } = 14;
	}

	public class Selectable : UIBehaviour {
		public bool interactable { get; set; } = true;

		// Like Unity's: off when a parent CanvasGroup is not interactable.
		public virtual bool IsInteractable() {
			if (!interactable) return false;
			for (var t = transform; t != null; t = t.parent) {
				var group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.interactable) return false;
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler {
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData) {
			if (IsActive() && IsInteractable()) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler {
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group;
		bool on;

		// A change raises onValueChanged. In an active group, switching on switches the others off,
		// and the last one on stays on unless the group allows switching off.
		public bool isOn {
			get { return on; }
			set {
				if (on == value) return;
				bool grouped = group != null && group.IsActive() && IsActive();
				if (!value && grouped && !group.allowSwitchOff && !group.AnyOtherOn(this)) return;
				on = value;
				if (on && grouped) group.SwitchOthersOff(this);
				onValueChanged.Invoke(on);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData) {
			if (IsActive() && IsInteractable()) isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour {
		public bool allowSwitchOff;

		// The active toggles whose group is this one.
		List<Toggle> Members() {
			var members = new List<Toggle>();
			foreach (var go in Engine.AllObjects()) {
				var toggle = go.GetComponent<Toggle>();
				if (toggle != null && toggle.group == this && toggle.IsActive()) members.Add(toggle);
			}
			return members;
		}

		internal bool AnyOtherOn(Toggle toggle) { return Members().Exists(t => t != toggle && t.isOn); }

		internal void SwitchOthersOff(Toggle toggle) {
			foreach (var t in Members()) if (t != toggle) t.isOn = false;
		}
	}

	public class Dropdown : Selectable {
		public class DropdownEvent : UnityEvent<int> { }

		public class OptionData {
			public string text;
			public OptionData(string text) { this.text = text; }
		}

		public DropdownEvent onValueChanged = new DropdownEvent();
		public List<OptionData> options = new List<OptionData>();
		int current;

		// Kept within the options; a change raises onValueChanged.
		public int value {
			get { return current; }
			set {
				if (options.Count == 0) return;
				value = Mathf.Clamp(value, 0, options.Count - 1);
				if (value == current) return;
				current = value;
				onValueChanged.Invoke(current);
			}
		}
	}

	public abstract class LayoutGroup : UIBehaviour { }
	public class VerticalLayoutGroup : LayoutGroup { }

	public class LayoutElement : UIBehaviour {
		public float minWidth { get; set; } = -1;
		public float minHeight { get; set; } = -1;
		public float preferredWidth { get; set; } = -1;
		public float preferredHeight { get; set; } = -1;
	}

	public class CanvasScaler : UIBehaviour {
		public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
		public float matchWidthOrHeight { get; set; }
	}
}
