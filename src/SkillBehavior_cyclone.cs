/*
 * Forces the ChargeAttack animation each time the object is enabled and keeps its BoxCollider
 * enabled every frame until _isComplete is set. On end it clears PlayerCombat's casting flag,
 * resets the element to none and marks the skill finished.
 */
using UnityEngine;

public class SkillBehavior_cyclone : SkillObjectBehavior
{
    [Header("Weapon Kick Skill")]
    [SerializeField] public RaceModelEquipDisplay _pRME;
    [SerializeField] public PlayerCombat _pCombat;
    public bool _isComplete;
    public void OnEnable()
    {
		_pCombat._pVisual.Cmd_CrossFadeAnim("ChargeAttack", 0.1f, 0);
	}
    public override void Init_SkillBehavior()
    {

	}
    public override void Update_SkillBehavior()
    {
		if (!_isComplete)
        {
			gameObject.GetComponent<BoxCollider>().enabled = true;
		}
    }
    public override void End_SkillBehavior()
    {
        _pCombat._pCasting._isCasting = false;
        _pCombat._useDamageTypeOverride = false;

        _isInitializing = false;
	}
}
