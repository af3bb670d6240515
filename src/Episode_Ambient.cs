/*
 * Switches the scene to flat ambient lighting on enable and reapplies AmbientLightColor on any
 * frame where the scene's ambient colour differs from it.
 */
using UnityEngine;

public class Episode_Ambient : MonoBehaviour
{
    public Color AmbientLightColor = Color.white;

    void OnEnable()
    {
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
        RenderSettings.ambientLight = AmbientLightColor;
    }

    void Update()
    {
        if (AmbientLightColor != RenderSettings.ambientLight)
        {
            RenderSettings.ambientLight = AmbientLightColor;
        }
    }
}
