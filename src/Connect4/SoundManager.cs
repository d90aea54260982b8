/*
 * A persistent single-instance sound player with a pool of poolCount AudioSources, each on its own
 * inactive child object. playSoundEffect takes a free source and marks it busy by activating it.
 * It then finds the clip by name, routes the source to the mixer group named after the Mixer value
 * and plays the clip. After the clip's length, a non-looping source is deactivated, which returns
 * it to the pool. Music is started as a looping effect in Awake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;

namespace Connect4{

	public class SoundManager : MonoBehaviour {
		
		public static SoundManager instance;

		public AudioMixerGroup master;
		public AudioSource soundFXPrefab;
		public AudioClip[] clips;

		public AudioSource[] audioSourcePool;
		[SerializeField]
		int poolCount = 10;

		public enum Mixer {Music,SFX};

		void Awake(){
			if (instance != null){
				DestroyImmediate(gameObject);
				return;
			}
			instance = this;
			DontDestroyOnLoad(gameObject);

			//Create the audio soure pool
			audioSourcePool = new AudioSource[poolCount];
			for(int i=0; i<poolCount; i++){
				AudioSource aSource = new GameObject(string.Format("AudioSource ({0})", i), typeof(AudioSource)).GetComponent<AudioSource>();
				audioSourcePool[i] = aSource;
				aSource.outputAudioMixerGroup = master;
				aSource.transform.SetParent(transform);
				aSource.gameObject.SetActive(false);
			}

			//Start the music
			playSoundEffect("Jay_Jay", Mixer.Music, 1f, true);

		}

		public void playSoundEffect(string clipName, Mixer mixer, float volume=1f, bool looping = false){

			StartCoroutine(_playSoundEffect(GetFreeAudioSource(), GetClip(clipName), mixer, volume, looping));
		}

		IEnumerator _playSoundEffect (AudioSource aSource, AudioClip clip, Mixer mixer, float volume, bool looping){

			// With every source busy there is none to play on, and the effect is skipped.
			if(aSource == null) yield break;

			aSource.clip = clip;
			// Uses the first mixer group whose name matches the enum value, "Music" or "SFX", so
			// the mixer behind master needs such a group.
			aSource.outputAudioMixerGroup = master.audioMixer.FindMatchingGroups(mixer.ToString())[0];
			aSource.volume = volume;
			aSource.loop = looping;
			aSource.Play();

			// Looping sources stay active, so they stay out of the pool.
			if(looping) yield break;

			yield return Yield.GetWaitForSeconds(clip.length);
			// Deactivating the source after the clip's length hands it back to GetFreeAudioSource.
			aSource.gameObject.SetActive(false);
		}


		AudioClip GetClip(string name){

            foreach (var c in clips)
            {
                if(c.name == name)
                {
                    return c;
                }
            }
			// An unknown name throws out of playSoundEffect to its caller.
			throw new System.Exception(string.Format("Clip {0} not found.", name));
		}


		AudioSource GetFreeAudioSource(){

			foreach(AudioSource s in audioSourcePool){
				// An inactive object marks a free source.
				if(!s.gameObject.activeSelf){
					s.gameObject.SetActive(true);
					return s;
				}
			}
			// Null when all poolCount sources are busy; the coroutine then plays nothing.
			return null;
		}


	}
}
