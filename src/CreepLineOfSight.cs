/*
 * Gives a creep line of sight. For each collider in its trigger it casts a ray from the creep
 * toward that collider, on _layerMask, as long as the radius of the creep's own CapsuleCollider.
 * If the first thing hit is a Player, the wander behaviour is set to follow and moves toward that
 * player, unless detection is suppressed, the creep is dead, or it has no behaviour.
 */
using UnityEngine;
using static Data.GenericData;

public class CreepLineOfSight : MonoBehaviour
{
    public Creep _baseCreep;

    [Header("Creep Line Of Sight / Aggro Collider")]
    public CreepAwareness _creepAwareness;
    public CapsuleCollider _aggroCapsule;
    public LayerMask _layerMask;

    public void Awake()
    {

    }

    public void Update()
    {
        if (!_baseCreep.isServer)
            return;
    }

    public void OnTriggerStay(Collider other)
    {
        if (_baseCreep == null || other == null)
            return;

        Handle_DetectEntityBehavior(other.transform);
    }

    public void Handle_DetectEntityBehavior(Transform _objectTransform)
    {
        if (_baseCreep._statusEntity._isDead)
            return;

        if (!_baseCreep.isClient && !_baseCreep.isServer)
            return;

        if (_baseCreep._creepBehavior != null)
        {
            if (!_baseCreep._wanderBehavior._suppressEntityDetection)
            {
                RaycastHit _lineOfSightHit;
                // Only the first hit on the mask counts, so anything nearer blocks sight of the
                // player.
                if (Physics.Raycast(_baseCreep.transform.position, _objectTransform.position - _baseCreep.transform.position, out _lineOfSightHit, _baseCreep.GetComponent<CapsuleCollider>().radius, _layerMask))
                {
                    Player _player;
                    if (_lineOfSightHit.transform.gameObject.TryGetComponent<Player>(out _player))
                    {
                        // Follow suppression is switched on once and left on.
                        if (!_baseCreep._wanderBehavior._suppressFollow)
                        {
                            _baseCreep._wanderBehavior._suppressFollow = true;
                        }

                        _baseCreep._wanderBehavior.InitMoveTo(_player.transform.position);
                    }
                }
            }
        }
    }
}
