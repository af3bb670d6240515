/*
 * Runs 100 rounds of five weighted roulette spins, logs each round's ruby total, and logs the
 * integer mean of all rounds.
 */
using UnityEngine;

public class RouletteTEST : MonoBehaviour 
{
	void Start () 
	{
		int rubycount = 0;
		
		int[] trialRubies = new int[100];

		for (int i = 0; i < 100; i++)
		{
			rubycount = 0;

			for (int j = 0; j < 5; j++)
			{
				int[] rouletteWeight = new int[] { 1800, 1600, 1300, 1200, 1200, 1100, 1100, 700 };
				
				int max = 0;
				foreach(int w in rouletteWeight)
				{
					max += w;
				}
				
				// The weights sum to 10000 and slot i pays i+1. Example: a raffle of 3500 passes
				// the running totals 1800 and 3400 and stops below 4700, so index is 2 and the
				// round gains 3.
				int raffle = Random.Range(0, max);
				
				int index = 0;
				max = 0;
				foreach(int w in rouletteWeight)
				{
					max += w;
					if(raffle < max)
					{
						break;
					}
					index++;
				}

				rubycount += index + 1;
			}

			Debug.Log("GetRuby : " + rubycount);

			trialRubies[i] = rubycount;
		}

		int rubySum = 0;

		for (int i = 0; i < trialRubies.Length; i++)
		{
			rubySum += trialRubies[i];
		}

		Debug.Log("ABS : " + rubySum / 100);
	}
}
