/*
 * A ScriptableObject asset for a combat element: a name, the element it is weak against, an icon,
 * a hit effect, and light, medium and heavy hit sounds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "comElement_", menuName = "ScriptableObjects/Game Logic/Combat Element", order = 0)]
public class ScriptableCombatElement : ScriptableObject
{
    [Header("Combat Element")]
    public string _elementName;
    /// <summary>
    /// This references another asset of the same type, so elements can point at each other in
    /// chains or cycles.
    /// </summary>
    public ScriptableCombatElement _elementWeaknessAgainst;

    [Header("Visual")]
    public Sprite _elementIcon;
    public GameObject _elementHitEffect;
    public AudioClip _lightHitSfx;
    public AudioClip _mediumHitSfx;
    public AudioClip _heavyHitSfx;
}
