/*
 * Gives each cloud a random speed between 0.1 and 0.5 in Start and updates its local position
 * every frame from that speed and the fixed timestep.
 */
using UnityEngine;
using DummiesMan;

public class CloudMove : MonoBehaviour {

    private float Speed;

	void Start ()
    {
        Speed = Random.Range(0.1f, 0.5f);
    }
	
	void Update ()
    {
        if (transform.localPosition.x > 16f)
        {
            transform.localPosition = transform.localPosition.sX(-16f);
        }
        // Uses Time.fixedDeltaTime, a constant, so the step per frame is the same whatever the
        // frame time.
        transform.localPosition = transform.localPosition.pX(Speed * Time.fixedDeltaTime);
    }
}
