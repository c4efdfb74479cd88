/*
 * Serializable pair of a texture and a float buffer time.
 */
using System;
using UnityEngine;

[System.Serializable]
public struct TextureChangeAnimStruct
{
    public Texture _texture;
    public float _bufferTime;
}
