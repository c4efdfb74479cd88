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
    public void QuestTrigger_OnUse()
    {
    }

    public void OnValidate()
    {
        
    }
}
