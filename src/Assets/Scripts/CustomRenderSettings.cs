/*
 * Holds one level's fog and ambient values, and Apply copies all four onto Unity's global
 * RenderSettings.
 */
using UnityEngine;

// a level's fog and ambient light
[System.Serializable]
public class CustomRenderSettings
{
    public bool fog = false;
    public Color fogColor = Color.gray;
    public float fogDensity = 0.01f;
    public Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);

    public void Apply()
    {
        RenderSettings.fog = fog;
        RenderSettings.fogColor = fogColor;
        RenderSettings.fogDensity = fogDensity;
        RenderSettings.ambientLight = ambientLight;
    }
}
