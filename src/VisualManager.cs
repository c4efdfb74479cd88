using UnityEngine;
using UnityEngine.UI;

public class VisualManager : MonoBehaviour
{
    public void Apply_FilteringMode(FilterMode _filterMode)
    {
        // Get all sprite renderer components in the scene
        foreach (FilterSetSlot _slot in GameManager._current._pixelSpriteSlots)
        {
            _slot._spriteRef.texture.filterMode = _filterMode;
        }

        // Get all ui sprites in the scene
        foreach (FilterSetSlot _slot in GameManager._current._pixelUISlots)
        {
            _slot._spriteRef.texture.filterMode = _filterMode;
        }

        // Get all ui sprites in the scene
        foreach (FilterSetSlot _slot in GameManager._current._pixelSkinSlots)
        {
            _slot._imgRef.texture.filterMode = _filterMode;
        }

        foreach (FilterSetSlot _slot in GameManager._current._pixelTextureSlots)
        {
            _slot._material.mainTexture.filterMode = _filterMode;
        }
    }
}
