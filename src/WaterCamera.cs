/*
 * Full-screen water effect for a camera. OnRenderImage blits every rendered frame through the
 * Wobble material, and Update gives that material the shader matching the current Blend mode.
 */
using UnityEngine;

public class WaterCamera : MonoBehaviour
{
    public Material Wobble;
    public Color underwaterColor;
    public BlendMode Blend;

    [Header("Shaders")]
    [Space]
    public Shader multiply;
    public Shader overlay;
    public Shader screen;
    public bool effectActive;
    public void Update()
    {
        if (Blend == BlendMode.Multiply)
            Wobble.shader = multiply;
        else if (Blend == BlendMode.Overlay)
            Wobble.shader = overlay;
        else if (Blend == BlendMode.Screen)
            Wobble.shader = screen;
    }
    /// <summary>
    /// Maps 0, 1 and 2 to Multiply, Overlay and Screen; any other value leaves Blend unchanged. The
    /// shader swap happens on the next Update.
    /// </summary>
    public void SetBlend(int mode)
    {
        if (mode == 0)
            Blend = BlendMode.Multiply;
        else if (mode == 1)
            Blend = BlendMode.Overlay;
        else if (mode == 2)
            Blend = BlendMode.Screen;
    }
    /// <summary>
    /// Unity calls this after the attached camera renders, passing the rendered frame as source.
    /// </summary>
    public void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, Wobble);
    }
}
