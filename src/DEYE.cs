/*
 * Blinks the renderer while enabled: hidden for 1.1 to 1.4 s, shown up to 0.5 s, hidden up to 0.5
 * s, then shown 0.4 s before the cycle repeats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DEYE : MonoBehaviour {

	bool	isLoop;

	void OnEnable(){
		isLoop = true;
		StartCoroutine ( "Point" );
	}
	
	IEnumerator Point() {
		while( isLoop ) {
				GetComponent<Renderer>().enabled = false;
				yield return new WaitForSeconds( 1.0f );
				float Rtime = Random.Range ( 0.1f , 0.4f );
				yield return new WaitForSeconds( Rtime );
				GetComponent<Renderer>().enabled = true;
				Rtime = Random.Range ( 0.0f , 0.5f );
				yield return new WaitForSeconds( Rtime );
				GetComponent<Renderer>().enabled = false;
				Rtime = Random.Range ( 0.0f , 0.5f );
				yield return new WaitForSeconds( Rtime );
				GetComponent<Renderer>().enabled = true;
				yield return new WaitForSeconds( 0.4f );
		}
	}

	void OnDisable() {
		// Clearing the flag and stopping the coroutine by name ends the loop, so the next enable
		// starts a fresh cycle.
		isLoop = false;
		StopCoroutine ( "Point" );
	}
}
