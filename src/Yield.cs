/*
 * Caches one WaitForSeconds object per distinct wait time on a static instance, so coroutines
 * reuse it instead of creating a new one on each wait. Pause runs a coroutine on the given
 * MonoBehaviour that waits for the cached delay and then calls back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Yield {

	protected static Yield instance;

	static Yield(){
		instance = new Yield();
	}

	List<WaitValue> waitValues = new List<WaitValue>();

	public static WaitForSeconds GetWaitForSeconds(float waitTime){

		for(int i=0; i<instance.waitValues.Count; i++){
			// Matches on exact float equality, so each distinct wait time adds one cached entry,
			// and entries are never removed.
			if(instance.waitValues[i].waitTime == waitTime){
				return instance.waitValues[i].waitForSeconds;
			}
		}

		WaitValue newWaitValue = new WaitValue(waitTime);
		instance.waitValues.Add(newWaitValue);
		return newWaitValue.waitForSeconds;

	}

	public static void Pause(float pauseTime, MonoBehaviour pauseGO, System.Action callback){
		// The coroutine belongs to pauseGO, so if that object is deactivated or destroyed first,
		// the callback never runs.
		pauseGO.StartCoroutine(instance._pause(pauseTime, callback));
	}

	IEnumerator _pause(float pauseTime, System.Action callback){
		yield return GetWaitForSeconds(pauseTime);
		callback();
	}

	class WaitValue {
		private WaitForSeconds _waitForSeconds;
		public WaitForSeconds waitForSeconds {
			get { return _waitForSeconds; }
		}

		private float _waitTime;
		public float waitTime {
			get { return _waitTime; }
		}

		public WaitValue(float waitTime){
			_waitTime = waitTime;
			_waitForSeconds = new WaitForSeconds(waitTime);
		}
	}

}
