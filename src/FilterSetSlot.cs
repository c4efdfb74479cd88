/*
 * One pixel-art asset whose texture filter mode follows the video settings.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FilterSetSlot
{
    public Sprite _spriteRef;
    public RawImage _imgRef;
    public Material _material;
}
