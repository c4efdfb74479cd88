/*
 * Condition asset that moves the target player to another scene when applied. Init optionally
 * records the spawn point for a recall portal, then transports the player on the server, keeping
 * its zone difficulty. Update and end do nothing.
 */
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
        // the recall portal opens for the map the player leaves, at the spawn point it entered that map by
        if (_spawnRecallPortal)
            _targetEntity._player._recalledSpawnPointTag = _targetEntity._player._cachedSpawnPointTag;

        // Assumes the target is a player; the entity's player reference is used without a check.
        _targetEntity._player.Server_SceneTransport(_sceneToTransfer, _spawnTag, _targetEntity._netZoneDifficulty);
    }
    public override void Update_ConditionEffect(StatusEntity _targetEntity, ConditionData _conDat)
    {

    }
    public override void End_ConditionEffect(StatusEntity _targetEntity)
    {

    }
}
