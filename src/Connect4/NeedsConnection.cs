/*
 * Every 0.25 s, makes a Selectable on this object interactable only while GameSparksManager
 * reports an authenticated player. If there is no Selectable, it shows or hides the whole object
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Connect4{
	public class NeedsConnection : MonoBehaviour {

		float nextCheck = 0;
		Selectable selectable;

		void Awake(){
			selectable = GetComponent<Selectable>();
		}

		void Update(){

			if(Time.time < nextCheck) return;

			nextCheck = Time.time + 0.25f;


			if(selectable){
				selectable.interactable = GameSparksManager.authenticated;
			} else {
				gameObject.SetActive(GameSparksManager.authenticated);
			}
		}

	}

}
