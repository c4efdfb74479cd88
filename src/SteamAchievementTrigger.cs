/*
 * Grants one achievement when the local, living player enters this sphere trigger and a pattern
 * instance is assigned; tags other than the one checked below do nothing.
 */
using UnityEngine;
using Steamworks;
using Mirror;

[RequireComponent(typeof(SphereCollider))]
public class SteamAchievementTrigger : MonoBehaviour
{
    [Header("Achievement Trigger")]
    [SerializeField] public string _triggerTag;

    [Space]
    [SerializeField] public PatternInstanceManager _patternInstance;
    [SerializeField] public ZoneDifficulty _setDifficulty;

    public void OnValidate()
    {
        // In the editor an empty tag falls back to the object's name.
        if (_triggerTag == "")
        {
            _triggerTag = this.name;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Player>() != null && other.GetComponent<Player>().isLocalPlayer == true && _patternInstance != null
            && other.GetComponent<Player>()._currentPlayerCondition != PlayerCondition.DEAD)
        {
            if (_triggerTag == "Battle_FoggyForge_Level3")
            {
                // HARD from either the zone difficulty or the player's debug difficulty qualifies;
                // both the completion stat and the achievement are then granted on each entry.
                if (other.GetComponent<StatusEntity>()._netZoneDifficulty == ZoneDifficulty.HARD
                    || other.GetComponent<Player>()._debugDifficulty == ZoneDifficulty.HARD)
                {
                    SteamAchievementManager.current.AddStatValue("STAT_GloomFrost_Deeps_Compelted");
                    SteamAchievementManager.current.Init_EarnAchievement("Battle_FoggyForge_Level3");
                }                    
            }
        }
    }
}
