/*
 * Flickers the renderer while enabled. Fast mode toggles visibility every 0.1 to 0.4 s; otherwise
 * a 0.1 to 0.3 s flash is followed by 1 s hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Twinkle : MonoBehaviour {

	bool isLoop;
	public		bool fast;

	void OnEnable(){
		isLoop = true;
		StartCoroutine ( "Point" );
	}
	
	IEnumerator Point() {
		// fast is read only when the coroutine starts, so a change takes effect at the next
		// enable.
		if ( fast ) {
			while( isLoop ) {
				GetComponent<Renderer>().enabled = !GetComponent<Renderer>().enabled;
				float Rtime = Random.Range ( 0.1f , 0.4f );
				yield return new WaitForSeconds( Rtime );
			}
		} else {

			while( isLoop ) {
					GetComponent<Renderer>().enabled = true;
					float Rtime = Random.Range ( 0.1f , 0.3f );
					yield return new WaitForSeconds( Rtime );
					GetComponent<Renderer>().enabled = false;
					yield return new WaitForSeconds( 1.0f );
			}
		}
	}

	void OnDisable() {
		isLoop = false;
		StopCoroutine ( "Point" );
	}
}
