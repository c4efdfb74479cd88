/*
 * Base class for behaviors on a skill object. Awake caches sibling components, Start calls
 * Init_SkillBehavior once, and Update calls Update_SkillBehavior every frame. Subclasses fill in
 * the three abstract hooks.
 */
using UnityEngine;

[RequireComponent (typeof (SkillObject))] 
public abstract class SkillObjectBehavior : MonoBehaviour
{
    public SkillObject _skillObject;
    public ParticleSystem[] _particleSystemCache;
    public MeshRenderer[] _meshRenderCache;
    public AudioSource[] _aSrcCache;

    public abstract void Init_SkillBehavior();

    public abstract void Update_SkillBehavior();

    public abstract void End_SkillBehavior();

    #region Unity Callbacks
    public void Awake()
    {
        _skillObject = GetComponent<SkillObject>();
        _particleSystemCache = GetComponents<ParticleSystem>();
        _meshRenderCache = GetComponents<MeshRenderer>();
        _aSrcCache = GetComponents<AudioSource>();
    }

    public void Start() => Init_SkillBehavior();

    /// <summary>
    /// Every enable detaches the object from its parent, leaving it at the root of the scene.
    /// </summary>
    public void OnEnable() => gameObject.transform.SetParent(null);

    public void Update() => Update_SkillBehavior();
    #endregion
}
