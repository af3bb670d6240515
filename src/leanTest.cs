using UnityEngine;

public class leanTest : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Swings between the current angle and −30° on Z, 0.5 s each way, forever.
		LeanTween.rotateZ ( gameObject , -30.0f , 0.5f ).setEase ( LeanTweenType.linear ).setLoopPingPong();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
