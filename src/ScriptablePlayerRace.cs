using MilkShake;
using RotaryHeart.Lib.SerializableDictionary;
using UnityEngine;

using Mirror;

// ************************************************************************************
// [System : ScriptablePlayerRace]
// - Scriptable playable race allowing for viable races for selection on character creation.
// ************************************************************************************


[CreateAssetMenu (fileName = "playerRace_", menuName = "ScriptableObjects/Game Logic/Playable Race", order = 0)]
public class ScriptablePlayerRace : ScriptableObject
{
    [Header("Scriptable Player Race")]
    public string _raceName;                                                                // The name of this race for term identification.
    public Sprite _raceAvatar;                                                              // The actual avatar selection in character creation.
    public Sprite _raceEmblemIcon;                                                          // The race allied emblem icon that is found on heraldry tabs, HUDs.
    [TextArea (3, 8)]   public string _raceDescription;                                     // Race description in character creation.
    public string[] _raceDefaultNames;                                                      // Default name that autofills when race is chosen.

                                                                                            // --- Starting Items ---
    [Header ("Inventory")]                                                                  
    public ScriptableItem[] _startingItems;                                                 // Any items that the race starts off with.
    public ScriptableWeapon[] _startingWeapons;                                             // Any weapons that the race starts off with.
    public ScriptableChestpiece[] _startingChestpieces;                                     // Any chest pieces that the race starts off with.
    public ScriptableLeggings[] _startingLeggings;                                          // Any pants that the race starts off with.


    // --- Race Skills ---
    [Header ("Starting Skills")]                                                            
    public ScriptableSkill[] _racialSkills;                                                 // Any of the starting skills that this race will learn.


    // --- Materials ---
    [Header("Material")]
    public int _headMaterialIndex;                                                          // The material index for this part.
    public int _bodyMaterialIndex;                                                          // The material index for this part.
    public int _armMaterialIndex;                                                           // The material index for this part.
    public int _upperLegMaterialIndex;                                                      // The material index for this part.
    public int _lowerLegMaterialIndex;                                                      // The material index for this part.
    

                                                                                            // --- Race Display ---
    [Header("Display")]
    public GameObject _raceModel;                                                           // The race display prefab that will appear in character creation and upon the players model render.
    public CharacterParamsGroup _raceDisplayParams;                                         // Scriptable Group that contain params for this race model.
    


    [Space]
    public Mesh[] _hairStyleMeshes;                                                         // The original hair styles that will override the other meshes
    public Mesh _helmHairMesh;                                                              // The hair style that is meshed with the helmet.
    
    public bool _muzzleWeightIsHead;
    public DynamicBone _dynamicBoneParamOverride;                                                        // If the muzzle count for this race should use head model as muzzle is not extruded from body.
    
    [Space]
    public SkinTextureGroup[] _skinTextureGroups;                                           // Any of the skintexture objects that the face can display.
    public EyeTextureGroup[] _eyeTextures;                                                  // Any of the eye texture objects that the face can display.
    public MouthTextureGroup[] _mouthTextures;                                              // Any of the mouth texture objects that the face can display.

    
    [Space]
    public PlayerAppearanceStruct[] _appearanceTemplates;                                   // Templated appearances pre-defined for grabbing and assigning on Character Creation.





                                                                                            // --- Character Creation Parameters ---
    [Header ("Character Creation Parameters")]
    public string _miscName = "Tail";                                                       // Callout name that is used for referencing a extruded part of the body distinct to this race.
    
    public bool _disableEarSelector;                                                        // Character creation descriptor to hide elements not immediately relevant to this race.
    public bool _disableMouthSelector;                                                      // Character creation descriptor to hide elements not immediately relevant to this race.
    
    public bool _randomizeHairStylesOnCC;                                                   // Character creation will iterate through different styles per character selection in character creation.
    public bool _defaultHairColorToBodyValue;                                               // Upon changing the color parameters for body on character creation the hair should adjust to match.
    public bool _defaultMiscColorValues = false;                                            // Changes to body color on this character creation upon character creation.





                                                                                            // --- Audio ---
    [Header("Audio")]
    [Range(-3f, 3f)]
    public float _footstepPitch;                                                            // Adjust the pitch of which this race triggers these sounds for this race.
    public AudioClip[] _chatVoiceClips;                                                     // Voice effects by state that this character can use.
}
