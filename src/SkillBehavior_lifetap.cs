/*
 * Toggles a life-tap mode on PlayerCombat and, on other input, picks a nearby target. A press of
 * _skillInput_s while _skillInput_d is zero flips between two states. Active sets the modifier to
 * _maxHealthUsage, the divisor to 3 and the "LifeTap" casting state; inactive sets modifier 1,
 * divisor 0 and idle. A divisor above zero is what marks the mode active, and End_SkillBehavior
 * always restores the inactive values.
 */
using UnityEngine;
using Mirror;

public class SkillBehavior_lifetap : SkillObjectBehavior
{
    [Header("Life Tap Behavior")]
    [Range(0f, 1f)]
    [SerializeField] public float _maxHealthUsage;
    [SerializeField] public int _setRank;
    public bool _isInitialized = false;
    public override void End_SkillBehavior()
    {
        _pCombat._lifeTapModifier = 1;
        _pCombat._lifeTapDivideMaxHealth = 0;
        SetEntityCastingState("idle");

        _isInitialized = false;
    }
    public override void Update_SkillBehavior()
    {
        if (_skillInput_s && _skillInput_d == 0)
        {
            if(_pCombat._lifeTapDivideMaxHealth > 0)
            {
                _pCombat._lifeTapModifier = 1;
                _pCombat._lifeTapDivideMaxHealth = 0;

                SetEntityCastingState("idle");
            }
            else
            {
                _pCombat._lifeTapModifier = _maxHealthUsage;
                _pCombat._lifeTapDivideMaxHealth = 3;

                SetEntityCastingState("LifeTap");
            }
        }
        else if (_skillInput_s || _skillInput_d != 0)
        {
            // The search radius grows with intelligence: intel 40 gives 10 + 40 × 0.25 = 20 units.
            float _range = 10 + (_p._pStats._statStruct._magicPower * 0.25f);
            var _radiusTarget = SpherecastTargetDetection(gameObject, _range);

            if (_radiusTarget != null)
                _pTarSys.Cmd_TargetSyncCreep(_radiusTarget.netIdentity);
        }
    }
    public override void Init_SkillBehavior()
    {

    }
}
