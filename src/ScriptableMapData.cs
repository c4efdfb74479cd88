/*
 * An asset describing a selectable map: icon, target scene, caption, spawn point tag and lock ID
 * string.
 */
using UnityEngine;
using Mirror;

[CreateAssetMenu(fileName = "mapData_", menuName = "ScriptableObjects/Map Data", order = 0)]
public class ScriptableMapData : ScriptableObject
{
    [Header("Scriptable Map Data")]
    public Sprite _mapSelectionIcon;
    [Scene] public string _subScene;
    public string _mapCaptionTitle;
    public string _spawnPointTag;
    public string _mapLockID;
}
