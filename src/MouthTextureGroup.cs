/*
 * Pairs the closed and open textures for one mouth.
 */
using UnityEngine;

[System.Serializable]
public class MouthTextureGroup
{
    public Texture _closed;
    public Texture _open;
}
