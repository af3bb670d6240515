using UnityEngine;

public class GoSplash : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Loads the "SPLASH" scene straight away, so that scene must be in the build.
        Application.LoadLevel("SPLASH");
    }
}
