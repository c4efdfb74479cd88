using UnityEngine;
using Mirror;

[CreateAssetMenu(fileName = "sceneTransferCondition_", menuName = "ScriptableObjects/Buffs and Conditions/Scene Transfer Condition", order = 0)]
public class ScriptableSceneTransferCondition : ScriptableCondition
{
    [Header("Scene Transfer Condition")]
    [Scene] public string _sceneToTransfer;
    public string _spawnTag;
    public bool _spawnRecallPortal;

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
