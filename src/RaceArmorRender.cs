/*
 * Holds one race's armor rendering data: race tag and asset, armor mesh, an optional chest
 * override mesh, and position, rotation and scale vectors for non-skinned transforms.
 */
using UnityEngine;

[System.Serializable]
public class RaceArmorRender
{
    public string _raceNameTag;
    public ScriptablePlayerRace _scriptableRace;
    public Mesh _raceArmorMesh;

    [Header("Chestpiece Rendering")]
    public Mesh _boobOverrideMesh;

    [Header("Non-Skinned Transforms")]
    public Vector3 _meshPosition;
    public Vector3 _meshRotation;
    public Vector3 _meshScale;
}
