/*
 * Applies a parry-focused block mode while the skill is active. Init sets _bulwarkFuncEnabled
 * before asking PlayerCombat to reload the current weapon's block data. End and OnDestroy clear
 * the flag and reload again, so block values always follow the flag.
 */
using UnityEngine;
using Mirror;

public class SkillBehavior_bulwark : SkillObjectBehavior
{
    public StatusEntity _statusEntity;
    public PlayerCombat _pCombat;

    [Header("Bulwark Skill Object")]
    [SerializeField] public GameObject _bulwarkEffect;
    [SerializeField] [Range(0f, 1f)] public float _staminaPercentDecrease;
    [SerializeField] [Range(0f, 3f)] public float _parryStaggerModifier;
    [SerializeField] public float _parryTimeWindowModifier;
    public override void End_SkillBehavior()
    {
        _pCombat._bulwarkFuncEnabled = false; // do this first
        _pCombat.Cmd_ReloadCurrentWeaponBlockData(); // then reload current weapon block data

        _isInitializing = false;
    }
    public override void Init_SkillBehavior()
    {
        _pCombat._bulwarkFuncEnabled = true;
        _pCombat.Cmd_ReloadCurrentWeaponBlockData();

        SpawnStartVfx(_bulwarkEffect, transform.position, Vector3.zero, Mathf.NegativeInfinity, false);
    }
    public override void Update_SkillBehavior()
    {
        // At half health or below, such as 50 of 100, the parry window modifier becomes half the
        // server-synced stamina: 80 stamina gives 40.
        if (_statusEntity._currentHealth <= _statusEntity._maxHealth / 2)
        {
            _parryTimeWindowModifier = _statusEntity._currentStamina / 2;
        }
    }
    public void OnDestroy()
    {
        _pCombat._bulwarkFuncEnabled = false;
        _pCombat.Cmd_ReloadCurrentWeaponBlockData();
    }
}
