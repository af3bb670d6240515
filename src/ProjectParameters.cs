using UnityEngine;

/// <summary>
/// Holds global tuning values reachable through the static main once Awake has run.
/// </summary>
public class ProjectParameters : MonoBehaviour {

	public static ProjectParameters main;
	// PARAMETERS

	public int refilling_time = 1; // seconds 
	public int lifes_limit = 5;


	// Use this for initialization
	
	void Awake(){
		main = this;
	}
}
