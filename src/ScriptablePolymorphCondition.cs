/*
 * Polymorph condition asset holding the model to show and its color profile; its three hook
 * overrides do nothing by themselves.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "polymorphCondition_", menuName = "ScriptableObjects/Buffs and Conditions/Polymorph Condition", order = 2)]
public class ScriptablePolymorphCondition : ScriptableCondition
{
    [Header("Polymorph Condition")]
    public GameObject _polymorphModel;
    public ColorAdjustShader_Profile _polymorphModelColor;

    public override void Init_ConditionEffect(StatusEntity _targetEntity, StatStruct _parentStatStruct)
    {

    }
    public override void Update_ConditionEffect(StatusEntity _targetEntity, ConditionData _conDat)
    {

    }
    public override void End_ConditionEffect(StatusEntity _targetEntity)
    {

    }
}
