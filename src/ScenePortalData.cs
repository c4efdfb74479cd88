/*
 * Configures one portal: its type, target scene, caption, spawn point tag, and minimum and maximum
 * levels for easy, normal and hard dungeon entry.
 */
using UnityEngine;
using Mirror;

[System.Serializable]
public class ScenePortalData
{
    public PortalType _portalType;
    /// <summary>
    /// Mirror's Scene attribute shows a scene picker in the Inspector and stores the result as a
    /// string.
    /// </summary>
    [Scene] public string _subScene;
    public string _portalCaptionTitle;
    public string _spawnPointTag;
    [HideInInspector] public bool _isDirectPortal;
    [HideInInspector] public bool _isAllowed;

    [Header("Dungeon Portal")]
    public int _easyLevelRequirement;
    public int _maxEasyLevel;

    [Space]
    public int _normalLevelRequirement;
    public int _maxNormalLevel;

    [Space]
    public int _hardLevelRequirement;
    public int _maxHardLevel;
}
