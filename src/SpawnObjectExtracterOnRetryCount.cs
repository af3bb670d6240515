/*
 * Picks a piece colour: with the probability listed for the retry count it asks LevelManager for a
 * mission colour, and uses defaultGetColor if the roll fails or that call returns 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpawnObjectExtracterOnRetryCount {

	public List<float> m_retryProbability = new List<float>();

	public int getColor(int retryCount, Func<int> defaultGetColor){
		// Clamps the retry count into 1 to the list length, so retry 5 with two entries uses the
		// second; the list must not be empty.
		retryCount = Mathf.Max (retryCount, 1);
		retryCount = Mathf.Min (retryCount, m_retryProbability.Count);
		float probability = m_retryProbability [retryCount - 1];

		float rndValue = UnityEngine.Random.Range (0f, 1f);
		if (rndValue <= probability) {
			int 미션색상 = LevelManager.inst.getRandMatchEnableMissionObject();
			if (미션색상 == 0) {
				return defaultGetColor ();
			} else {
				return 미션색상;	
			}
		}

		return defaultGetColor ();
	}
}
