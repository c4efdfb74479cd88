using UnityEngine;

public abstract class ScriptableConsumable : ScriptableItem
{
    [Header("Scriptable Consumable")]
    public int _levelRequirement;
    public ScriptablePlayerBaseClass _baseClassRequirement;

    [Space]
    public float _consumableCooldown;
    public bool _useOnlyInTown;

    [Header("Consumable Object Spawn")]
    public GameObject _consumableObject;

    // ON ITEM USE
    public abstract bool CanUseConsumable(StatusEntity _statusEntity, bool _isButtonPrompt);

    // USE ITEM
    public abstract void Use_Consumable(StatusEntity _statusEntity);

    // CHECK QUEST REFERENCES
    public void QuestTrigger_OnUse(PlayerQuesting _pQuest)
    {
        // a quest item hands out its quest to the player that used it, and counts for its quest trigger
        if (_scriptableQuest != null && _pQuest.Meets_QuestCondition(_scriptableQuest, QuestTriggerCondition.ENABLE_BEFORE_QUEST))
            _pQuest.Accept_Quest(_scriptableQuest);
        if (!string.IsNullOrEmpty(_questTriggerTag))
            _pQuest.Apply_QuestTriggerProgress(_questTriggerTag);
    }

    public void OnValidate()
    {
        
    }
}
