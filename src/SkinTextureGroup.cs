/*
 * Groups head, body, leg, tail, ear and hair textures under one tag string.
 */
using UnityEngine;

[System.Serializable]
public class SkinTextureGroup
{
    public string _textureGroupTag;
    public Texture _headTexture;
    public Texture _bodyTexture;
    public Texture _legTexture;
    public Texture _tailTexture;
    public Texture _earTexture;
    public Texture _hairTexture;
}
