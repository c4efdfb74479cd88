/// <summary>
/// Captures a character's whole look as one serializable value: race tag, feature IDs, handedness
/// and voice pitch, armor dye indexes, and body shape weights. It also holds a texture choice, hue,
/// brightness, contrast and saturation for the body, hair and misc parts, and flags that hide armor
/// pieces. Because it is a struct, assignment copies it whole, so editing a copy leaves the
/// original unchanged.
/// </summary>
[System.Serializable]
public struct PlayerAppearanceStruct
{
    /// <summary>
    /// The race is kept as a string tag rather than an asset reference, so it serializes as plain
    /// text.
    /// </summary>
    public string _setRaceTag;
    public int _eyeID;
    public int _mouthID;
    public int _hairStyleID;
    public int _earID;
    public int _tailID;
    public int _miscID;
    public bool _displayBoobs;
    public bool _isLeftHanded;
    public float _voicePitch;

    public int _helmDyeIndex;
    public int _chestDyeIndex;
    public int _legsDyeIndex;
    public int _capeDyeIndex;

    public float _headWidth;
    public float _muzzleWeight;
    public float _heightWeight;
    public float _widthWeight;
    public float _torsoWeight;
    public float _armWeight;
    public float _boobWeight;
    public float _bellyWeight;
    public float _bottomWeight;

    public int _textureID;
    public float _bodyColorHue;
    public float _bodyColorBrightness;
    public float _bodyColorContrast;
    public float _bodyColorSaturation;

    public float _hairStyleHue;
    public float _hairStyleBrightness;
    public float _hairStyleContrast;
    public float _hairStyleSaturation;
    public bool _hairIsBodyColor;

    public float _miscHue;
    public float _miscBrightness;
    public float _miscContrast;
    public float _miscSaturation;

    public float _footHue;
    public float _footBrightness;
    public float _footContrast;
    public float _footSaturation;
    public float _clothHue;
    public float _clothBrightness;
    public float _clothContrast;
    public float _clothSaturation;

    public int _unspentPoints;
    public int _strengthAttribute;
    public int _mindAttribute;
    public int _dexterityAttribute;
    public int _vitalityAttribute;

    public int _facialHairValue;
    public bool _hasChangedHead;
    public bool _hasChangedColor;
    public bool _hasChangedBody;

    public bool _hideHelm;
    public bool _hideCape;
    public bool _hideChest;
    public bool _hideLeggings;

    public static bool operator ==(PlayerAppearanceStruct _a, PlayerAppearanceStruct _b) => _a.Equals(_b);
    public static bool operator !=(PlayerAppearanceStruct _a, PlayerAppearanceStruct _b) => !_a.Equals(_b);
}
