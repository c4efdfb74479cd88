/*
 * Regenerates mana in timed ticks while the skill is active; Init and End turn StatusEntity's
 * _manaRegenEnabled on and off.
 */
using UnityEngine;

public class SkillBehavior_manaflow : SkillObjectBehavior
{
    public StatusEntity _statusEntity;

    [Header("Manaflow Skill Object")]

    [SerializeField]
    [Range(0f, 0.8f)]
    public float _manaRegenerationAdjust;

    public override void Init_SkillBehavior()
    {
        _statusEntity._manaRegenEnabled = true;
    }
    public override void End_SkillBehavior()
    {
        _statusEntity._manaRegenEnabled = false;
        _isInitializing = false;
    }
    public override void Update_SkillBehavior() // ref is StatusEntity.cs
    {
        // Time builds in _currentManaRegenBuffer until it reaches _manaRegenBuffer. Then one tick
        // restores mana, shows floating text and resets the timer; full mana pauses the whole
        // process.
        if (_statusEntity._canRegenMana)
        {
            if (_statusEntity._currentMana != _statusEntity._maxMana)
            {
                if (_statusEntity._currentManaRegenBuffer < _statusEntity._manaRegenBuffer)
                {
                    _statusEntity._currentManaRegenBuffer += Time.deltaTime;
                    return;
                }
                else
                {
                    // Integer division: intelligence 35 over intRegenManaStat 10 gives 3. With
                    // _maxMana 1000 and an adjust of 0.5, 1000 / 100 × 0.5 = 5, so a tick restores
                    // 15.
                    int _abilityModifier = _AbilityEssentialsStats.intelligence / _AbilityEssentialsStats.intRegenManaStat;
                    int _calculation = (int)Mathf.Round(_statusEntity._maxMana / 100 * _manaRegenerationAdjust) * _abilityModifier;

                    _statusEntity._currentManaRegenBuffer = 0;
                    _statusEntity.CmdModifyEntityStates("mana", _calculation, true);
                    GameManager._current.Spawn_FloatingText(_calculation, _statusEntity.netIdentity, FloatTextColor.HEAL, 1f, 4f);
                }
            }
        }
    }
}
