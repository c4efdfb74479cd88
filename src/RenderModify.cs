using System.Collections.Generic;
using UnityEngine;

// *******************************
// [System : RenderModify]
// - Creep/Enemy mesh scale and material override for FX and shader effects. This is a direct visual object that is meant for the key visual side of entity.
// *******************************

public class RenderModify : MonoBehaviour
{
    public MeshRenderer _meshRender;
    public Dictionary<string, EquipData> _scriptInventoryOverride;
    public GameObject _objModel;                                                                // Key visual object that will be centered around for boss scroll.

    [Header ("Render Meshes")]
    public SkinnedMeshRenderer[] _skinnedObjRenders;                             // Arguement || def=NULL; Renders for this model that guarantees ability for scaling and tinting(Skinned).
    public MeshRenderer[] _objRenders;                                          // Arguement || def=NULL; Renders for this model that guarantees ability for scaling and tinting.
    public List<MeshRenderer> _dynamicObjRenders;                               // Arguement || def=FIND; If developer modifies renders, this changes index for adjusting tint and scale.
    public bool _findRendersOnStart;                                            // Arguement || def=FALSE; If true, this will look for relevant sub-meshes and it will override the above arguements.


    [Header("Scaling")]
    public float _setVisualScale = 1;                                                           // Arguement || Criteria for overriding scale of the above "objRender" array.
    public bool _RefreshScale;                                                                  // Refresh the last scale used to force clock; This toggle is useful for adjusting scale for certain creep IDs during WebRequests.

    [Header ("Shader")]
    public bool _RefreshShader = false;                                                         // Arguement || Test for forcing shader inputs.

    [Header("Tint Conditions")]
    public float _smoothTintTime =1f;                                                           // Adjusts time of which the tint will occur per speed. This removes instant color changes in favor of animated tint transitions.
    public float _shineSmoothTime = 1f;                                                         // Adjusts time of which the shine will occur and travel in a loop.

    public static readonly int _HUE = Shader.PropertyToID("Hue");                               // Adjusts hue
    public static readonly int _SATURATION = Shader.PropertyToID("Saturation");                 // Adjusts saturation
    public static readonly int _BRIGHTNESS = Shader.PropertyToID("Brightness");                 // Adjusts brightness
    public static readonly int _CONTRAST = Shader.PropertyToID("Contrast");                     // Adjusts contrast
    public static readonly int _TINT = Shader.PropertyToID("Color");                            // Adjusts tint
    public static readonly int _SHINE = Shader.PropertyToID("SecondaryColor");                  // Animates a shine along the model.
    public Color _defaultColor;                                                                 // Global color for resetting default colors of this mesh renderer.



    public void Start ()
    {

    }

    public void Update ()
    {
  
    }


    // --- Manual Render Adding ---
    public void FindRenders ()
    {
       
    }


    public void Enable_RefreshScale ()
    {

    }


    public void Enable_RefreshShader ()
    {

    }


    public void Disable_RefreshScale ()
    {

    }


    public void Disable_RefreshShader ()
    {

    }







    // --- Refreshes the scale factors after game debug or inspector modifications ---
    public void Handle_RefreshScale ()
    {

    }


    // --- Manages the shader behavior for each mesh renderer matching "_objRenders" ---
    public void Handle_RefreshShader ()
    {

    }


    // --- Applies the different parameters for the "ColorAdjust" shader ---
    public void Apply_ColorAdjustShaderParams (float _h, float _s, float _b, float _c)
    {

    }


    // --- Tint shader for triggered events ---
    public void Tint_Shader (Color _color)
    {

    }


    // --- Shine animates shader for a more dynamic illustration along model ---
    public void Shine_Shader (Color _color, float _value)
    {

    }












}
