// Stand-in for TextMesh Pro (TMPro), for the .NET build: the text objects only hold their text;
// SetText fills "{0}" with its argument.
using System.Globalization;
using UnityEngine.UI;

namespace TMPro {
	public abstract class TMP_Text : MaskableGraphic {
		public virtual string text { get; set; } = "";

		public void SetText(string text) { this.text = text; }

		public void SetText(string text, float arg0) {
			this.text = text.Replace("{0}", arg0.ToString(CultureInfo.InvariantCulture));
		}
	}

	public class TextMeshProUGUI : TMP_Text { }
	public class TextMeshPro : TMP_Text { }
}
