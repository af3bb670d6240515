using UnityEngine;

public class StopTwinkle : MonoBehaviour
{
	public float updateInterval = 1.0f;
	private double lastInterval;
	private float  fps;


	void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
	}
	/// <summary>
	/// Toggles visibility once every updateInterval seconds of real time, so pausing timeScale does
	/// not stop it.
	/// </summary>
	void Update()
	{
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval)
		{
			lastInterval = timeNow;
			GetComponent<Renderer>().enabled = !(GetComponent<Renderer>().enabled);
		}
	}
}
