/*
 * A component recording a skill asset, a rank and a parent Player or Creep; HideInInspector keeps
 * all four out of the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using Mirror;

public class SkillObject : MonoBehaviour
{
    [Header("Skill Object")]
    [HideInInspector] public ScriptableSkill _scriptSkill;
    [HideInInspector] public int _skillRank;

    [Space]
    [HideInInspector] public Player _parentPlayer;
    [HideInInspector] public Creep _parentCreep;
}
