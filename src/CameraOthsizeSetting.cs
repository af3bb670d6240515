/*
 * Picks the main camera's orthographic size from the screen aspect when the object wakes.
 */
using UnityEngine;

public class CameraOthsizeSetting : MonoBehaviour 
{
    void Awake()
    {
        // Aspect is width divided by height, so a ratio above 1:2 (wider than 0.5) uses the
        // smaller size.
        if (Camera.main.aspect > 0.5f)
        {
            Camera.main.orthographicSize = 17.3f;
        }
        else
            Camera.main.orthographicSize = 20f;
    }
}
