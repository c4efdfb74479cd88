/*
 * Carries a condition's visual container, pooling timers, cached audio sources and the status
 * entity it belongs to, with virtual init and update hooks that subclasses can override for
 * condition-specific behavior.
 */
using UnityEngine;

public class ConditionObject : MonoBehaviour
{
    public StatusEntity _statusEntity;

    [Header("Condition Object Display")]
    [SerializeField] public GameObject _visualContainer;

    // The timer before returning the vfx back to pool naturally.
    [SerializeField] public float _setReturnToPoolTimer;
    [SerializeField] public bool _returnToPoolEarly;
    public AudioSource[] _aSrcCache;
    public float _returnToPoolTimer;


    public void OnEnable()
    {

    }
    public void Update()
    {

    }
    public void Awake()
    {

    }
    public virtual void Init_ConditionObjectBehavior()
    {

    }
    public void PlaySound()
    {

    }
    public virtual void ConditionObject_OnUpdate()
    {

    }
    public void Cull_ConditionObject(bool _isTrue)
    {

    }
}
