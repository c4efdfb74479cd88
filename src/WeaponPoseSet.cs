/// <summary>
/// Poses per hand; lookup gives the first pose for that hand, or null.
/// </summary>
[System.Serializable]
public class WeaponPoseSet
{
    public WeaponPose[] _weaponPoses;

    public WeaponPose Find_WeaponPoseSet(WeaponHandSlot _handSlot)
    {
        return System.Array.Find(_weaponPoses, x => x._handSlot == _handSlot);
    }
}
