/*
 * Camera component that keeps a serialized material for a full-screen image effect.
 */
using UnityEngine;

public class Scr_Pixelate : MonoBehaviour
{
 
    [SerializeField]
    Material m_mat;
 
    void Start()
    {
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        
    }
}
