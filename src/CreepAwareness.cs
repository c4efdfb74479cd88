/*
 * Gives a creep a sensing sphere. Players in the trigger are handed to the creep's behaviour;
 * while the creep is interested, other creeps and projectiles are handed on too. The server counts
 * down the interest and assist timers only while the creep has no target. Handle_InterestCondition
 * rolls a one-in-three chance of becoming interested, and Init_InterestPoint then walks the creep
 * to a point until it is within 2.5 units.
 */
using UnityEngine;
using Mirror;

public class CreepAwareness : MonoBehaviour
{
    public Creep _baseCreep;

    [Header("Creep Awareness Behavior")]
    public SphereCollider _awarenessSphere;
    public int _awarenessChance;

    [Header("Runtime")]
    public NetworkIdentity _aggroTargetBeforeDeath;

    /// <summary>
    /// Seconds of interest left; Handle_InterestCondition waits for it to reach exactly zero.
    /// </summary>
    public float _interestToAggroBuffer;
    public float _assistAggroBuffer;
    public float _onDeathBuffer;
    public float _generalInterestBuffer;
    public bool _isInterested;
    public Vector3 _pointOfInterestSpot;

    public void Awake()
    {
        
    }

    public void Update()
    {
        // Timing runs on the server only.
        if (!_baseCreep.isServer)
            return;

        Handle_BufferParams();
    }

    public void Handle_BufferParams()
    {

        // All timers pause while the creep has a target.
        if(_baseCreep._aggroedNetObj != null)
        {
            return;
        }

        float _deltaTime = Time.deltaTime;

        if (_generalInterestBuffer > 0)
            _generalInterestBuffer -= _deltaTime;

        if (_assistAggroBuffer > 0)
            _assistAggroBuffer -= _deltaTime;

        if (_interestToAggroBuffer > 0)
        {
            _interestToAggroBuffer -= _deltaTime;

            // Clamped to exactly 0 because Handle_InterestCondition only rolls again when the
            // value equals 0.
            if (_interestToAggroBuffer < 0)
                _interestToAggroBuffer = 0;
        }
        else
            return;
    }

    public void Init_InterestPoint(Vector3 _position) //Point of Interest - Don't Aggro, but find a target (Weaker to Stronger).
    {
        // Moves toward the point only while interested; gaining a target, or arriving within 2.5
        // units, ends the interest, and arriving also resets wandering.
        if (!_isInterested)
            return;

        if (_baseCreep._aggroedNetObj != null)
        {
            _isInterested = false;
            return;
        }

        _baseCreep._wanderBehavior.InitMoveTo(_position);

        if (Vector3.Distance(_position, _baseCreep.transform.position) <= 2.5f)
        {
            _isInterested = false;

            _baseCreep._wanderBehavior.Reset();     
        }
    }

    public void Handle_InterestCondition()
    {
        if (_baseCreep._statusEntity._isDead)
            return;

        if (_assistAggroBuffer > 0)
            return;

        // While interest time remains it is capped at 3, so a fresh 7 seconds shortens to 3 on the
        // next call.
        if (_interestToAggroBuffer != 0)
        {
            if (_interestToAggroBuffer > 3)
            {
                _interestToAggroBuffer = 3;
            }

            return;
        }

        if (_generalInterestBuffer > 0)
            return;

        // Random.Range with ints excludes 3, so 0, 1 or 2 come out, and 1 gives a one-in-three
        // chance.
        int _interestChance = Random.Range(0, 3);

        if(_interestChance == 1)
        {
            _isInterested = true;
            _interestToAggroBuffer = 7;
            _generalInterestBuffer = 5;
            _baseCreep.Server_AggroIcon(1);
            Debug.Log(_baseCreep.name + " is interested in something.");
        }
    }

    public void OnTriggerStay(Collider other)
    {
        // The trigger works on any networked instance, not only the server.
        if (!_baseCreep.isServer && !_baseCreep.isClient)
            return;

        Player player;
        if (other.gameObject.TryGetComponent<Player>(out player))
        {
            if (_baseCreep._creepBehavior != null)
            {
                _baseCreep._creepBehavior.Init_PlayerAwarenessEvent(player);

            }

        }
        else
        {
            if (!_isInterested)
                return;

            CreepBehavior _otherCreepBehavior;
            if (other.gameObject.TryGetComponent<CreepBehavior>(out _otherCreepBehavior))
            {
                // Assist time is added only once it has run out, so repeated contacts do not stack
                // it.
                if (_assistAggroBuffer <= 0)
                    _assistAggroBuffer = _assistAggroBuffer + Data.GenericData.alteredFloatFactor2(3.5f, 7, 2);

                if (_baseCreep._aggroedNetObj != null)
                    return;

                //LowMeleeBehavior here, since it's not a Player, but a Basic Creep, has it's own LowMeleeBehavior.
                _baseCreep._creepBehavior.Init_CharacterAwarenessEvent(_otherCreepBehavior);
            }

            ProjectileObject _getProjectileObject;
            // Projectiles are checked whether or not the collider is a creep, still only while
            // interested.
            if (other.gameObject.TryGetComponent<ProjectileObject>(out _getProjectileObject))
            {
                _baseCreep._creepBehavior.Init_ProjectileObjectEvent(_getProjectileObject);
            }
        }
    }
}
