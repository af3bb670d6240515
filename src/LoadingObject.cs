/*
 * While enabled, turns on the shared Waiting object and makes each JumpObject hop in turn;
 * disabling stops both.
 */
using UnityEngine;
using System.Collections;

public class LoadingObject : MonoBehaviour {

	public GameObject[] JumpObject;

	void OnEnable() {
		StartCoroutine("Jumping");
		Waiting.inst.Enable();
	}

	void OnDisable() {
		// Stopping by name works only because OnEnable started the coroutine by name.
		StopCoroutine("Jumping");
		if (Waiting.inst_noneCreate != null) Waiting.inst_noneCreate.Disable();
	}

	private IEnumerator Jumping() {
		while(true) {
			for(int i=0; i<JumpObject.Length; i++) {
				LeanTween.moveLocalY(JumpObject[i], 2, 0.2f).setLoopPingPong().setRepeat(2);
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

}
