/// <summary>
/// Volume and pitch ranges that Play_NetAudio draws random values between.
/// </summary>
[System.Serializable]
public struct NetAudio_Subparams
{
    public float _minVolume;
    public float _maxVolume;
    public float _minPitch;
    public float _maxPitch;
}
