/*
 * Holds a shield's modifier tag, asset and mesh renderer; Init_WeaponElement defers to
 * Init_ParticleElements.
 */
using UnityEngine;

public class Render_ShieldModify : MonoBehaviour
{
    [Header("Shield Render")]
    public string _modifierTag;
    public ScriptableShield _scriptShield;
    public MeshRenderer _meshRender;

    public void Init_WeaponElement()
    {
        Init_ParticleElements();
    }

    public void Init_ParticleElements()
    {
    }
}
