// Stand-in for the Unity engine's Canvas, CanvasGroup, SpriteRenderer and ParticleSystem
// (UnityEngine), for the .NET build: nothing is drawn, they only hold what the scripts set.
namespace UnityEngine {
	public class Canvas : Behaviour {
		public int sortingOrder { get; set; }
	}

	public class CanvasGroup : Behaviour {
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public class SpriteRenderer : Component {
		public bool enabled { get; set; } = true;
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class ParticleSystem : Component {
		MinMaxGradient startColor = new MinMaxGradient(Color.white);

		public MainModule main { get { return new MainModule(this); } }

		public void Play() { }

		// Like Unity's, the module is a view: what is set on it is set on its system.
		public struct MainModule {
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }
			public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
		}

		public struct MinMaxGradient {
			public Color color;
			public MinMaxGradient(Color color) { this.color = color; }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}
	}
}
