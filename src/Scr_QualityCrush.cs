/*
 * Full-screen camera effect: with _7GenRes on and a material assigned, each frame is drawn through
 * that material, otherwise it is copied as is; with autoResolution on, Update tracks the screen
 * size and colour depth.
 */
using UnityEngine;

public class Scr_QualityCrush : MonoBehaviour
{
    public Shader imageEffect;
    public bool autoResolution;
    public Vector2 screenResolution;
    public float colorResolution;
    public bool _7GenRes;
    public Material m_mat;

    void Start()
    {
    }

    void Update()
    {
        int sw = Screen.width;
        int sh = Screen.height;

        if (autoResolution)
        {
            screenResolution = new Vector2(sw, sh);           
            // Mixed sizes such as 1280x720 pass neither test, so colorResolution keeps its last
            // value.
            if (sw <= 1024 && sh <= 768)
            {
                colorResolution = 42f;
            }
            if (sw > 1024 && sh > 768)
            {
                colorResolution = 64f;
            }
        }
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (_7GenRes && m_mat)
        {
            Graphics.Blit(src, dest, m_mat);
            return;
        }
        else
        {
            Graphics.Blit(src, dest);
            return;
        }
    }
}
