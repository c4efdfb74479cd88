/*
 * Passive weapon-mastery buff. When the skill object starts and its player holds the weapon type
 * set here, every WeaponMastery stat value is applied to that player as a status buff carrying the
 * chosen skill parameter.
 */
using MilkShake;
using UnityEngine;

public class SkillBehavior_WeaponMastery : SkillObjectBehavior
{
    [Header ("Weapon Mastery Passive Behavior")]
    public ScriptableWeaponType _setWeaponType;
    public int _setParamIndex;

    public override void End_SkillBehavior() { }

    public override void Init_SkillBehavior()
    {
        if (_skillObject._parentPlayer == null || _skillObject._Stats == null)
            return;

        PlayerEquipment _pEquip = _skillObject._parentPlayer.GetComponent<PlayerEquipment>();
        PlayerStats _pChar = _skillObject._parentPlayer.GetComponent<PlayerStats>();

        // Player must be weilding valid weapon type to enable this skill buff; conditions are checked by the server in PlayerCombat
        if (_pEquip._pCombat._currentScriptableWeaponType != _setWeaponType)
            return;

        // The cast to int drops any fraction, so a parameter of 2.7 becomes 2.
        int _paramValue = (int)_skillObject._Stats.Return_IndexOfSkillParam(_index: _setParamIndex);

        foreach (StatValue _value in _skillObject._Stats.Return_StatValues(_removePercent: false))
        {
            if (_value._statKey != StatKey.WeaponMastery)
                continue;

            // The buff ID is this component's instance ID, so every buff applied by this object
            // carries the same ID.
            _value._buffID = GetInstanceID();
            _value._paramValue = _paramValue;
            // Applied with _applyResources set to false before being passed on.
            _value._applyResources = false;

            _pChar.Init_ApplyStatusBuff(_value);
        }
    }

    public override void Update_SkillBehavior() { }
}
