/*
 * An asset defining a playable class: name, icon, block emission color, class skill assets, and
 * tiers that each list their own skills.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "class_", menuName = "ScriptableObjects/Game Logic/Playable Class", order = 0)]
public class ScriptablePlayerBaseClass : ScriptableObject
{
    [Header("Class Parameters")]
    public string _className;
    public Sprite _classIcon;
    public Color _blockEmissionColor;

    [Space]
    public ScriptableSkill[] _classSkills;

    [Space]
    public PlayerClassTier[] _playerClassTiers;
}
