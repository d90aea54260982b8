/*
 * A celebratory effect that starts hidden. Show activates it, tweens its scale to 3 over 1 s with
 * an elastic punch and plays its child particles, and Hide deactivates it.
 */
using UnityEngine;

namespace Connect4{
	public class StarBurst : MonoBehaviour {

		ParticleSystem particles;

		void Awake () {
			particles = GetComponentInChildren<ParticleSystem>();
			gameObject.SetActive(false);
		}

		public void Hide(){
			gameObject.SetActive(false);
		}


		public void Show(){
			gameObject.SetActive(true);
			Go.addTween(new GoTween(transform, 1f, new GoTweenConfig().scale(3).setEaseType(GoEaseType.ElasticPunch)));
			particles.Play();
		}

	}
}
