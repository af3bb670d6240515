/*
 * Toggles the renderer each time more than updateInterval seconds of real time pass, so it keeps
 * blinking even while Time.timeScale is 0.
 */
using UnityEngine;

public class StopTwinkle : MonoBehaviour
{
	public float updateInterval = 1.0f;
	private double lastToggleTime;
	private float  fps;


	void Start()
	{
		lastToggleTime = Time.realtimeSinceStartup;
	}
	void Update()
	{
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastToggleTime + updateInterval)
		{
			lastToggleTime = timeNow;
			GetComponent<Renderer>().enabled = !(GetComponent<Renderer>().enabled);
		}
	}
}
