// Stand-in for Unity's audio (UnityEngine.Audio's AudioMixer and AudioMixerGroup; UnityEngine's
// AudioSource and AudioClip), for the .NET build: nothing is heard, they only hold what is set.
using System.Collections.Generic;

namespace UnityEngine.Audio {
	public class AudioMixer : Object {
		readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		// The stand-in's own (mixers are assets in Unity): adds a group by name to this mixer.
		public AudioMixerGroup AddGroup(string name) {
			var group = new AudioMixerGroup { name = name, audioMixer = this };
			groups.Add(group);
			return group;
		}

		public AudioMixerGroup[] FindMatchingGroups(string subPath) {
			return groups.FindAll(g => g.name == subPath).ToArray();
		}

		public bool SetFloat(string name, float value) { floats[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return floats.TryGetValue(name, out value); }
	}

	public class AudioMixerGroup : Object {
		public AudioMixer audioMixer { get; internal set; }
	}
}

namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; private set; }

		// A silent clip of lengthSamples / frequency seconds.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		public float volume = 1f;
		public bool loop;

		public void Play() { }
	}
}
