/*
 * Serializable set of eye textures, one for each gaze direction or expression it covers.
 */
using System;
using UnityEngine;

[Serializable]
public class EyeTextureGroup
{
	public Texture _center;

	public Texture _up;

	public Texture _down;

	public Texture _left;

	public Texture _right;

	public Texture _hurt;

	public Texture _pissed;

	public Texture _closed;
}
