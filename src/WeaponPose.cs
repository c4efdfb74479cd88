/// <summary>
/// A serializable pose: which hand and a pose ID.
/// </summary>
[System.Serializable]
public class WeaponPose
{
    public WeaponHandSlot _handSlot;
    public int _poseID;
}
