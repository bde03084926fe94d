/*
 * Deactivates its object lifeTime seconds after each enable, starting a fresh timer every time.
 */
using UnityEngine;
using System.Collections;

public class DisableAfterXSeconds : MonoBehaviour {
	public int lifeTime = 2;


	void OnEnable () {
		StartCoroutine (Disable ());
	}

	IEnumerator Disable(){
		yield return new WaitForSeconds (lifeTime);
		gameObject.SetActive (false);
	}
}
