/*
 * Makes a creep hop when it runs against a non-player collider. A one-second cooldown limits the
 * hops and only counts down while the pathfinder allows jumping. The jump effect is sent on every
 * hop attempt, and force is added only while the creep is moving.
 */
using UnityEngine;
using static Data.GenericData;

public class CreepPushCollision : MonoBehaviour
{
    public Creep _parentCreep;

    public Collider _physicalCollider;

    [SerializeField]
    public float _pushJumpBuffer;

    //Awake is called when the script instance is being loaded.
    public void Awake()
    {
        // Starts a full second out, so no hop happens in the first second.
        _pushJumpBuffer = 1;
    }

    //FixedUpdate is called every fixed framerate frame.
    public void FixedUpdate()
    {
        // The cooldown pauses while jumping is switched off, as during a ledge jump.
        if(_pushJumpBuffer > 0 && _parentCreep._pathFindCtrl._canJump)
        {
            _pushJumpBuffer -= Time.fixedDeltaTime;
        }
    }

    public void Init_CollisionCheck(Collider _collider)
    {
        if (_collider == null)
            return;

        // Players never cause a hop; once past the cooldown, the effect plays and the cooldown
        // restarts even when the creep is standing still.
        if(_collider.gameObject.GetComponent<Player>() == null)
        {
            if(_pushJumpBuffer <= 0)
            {

                _parentCreep.Rpc_PlayCreepJumpEffect();

                if(_parentCreep._creepRB.velocity.magnitude > 0 && _parentCreep._pathFindCtrl._canJump)
                {
                    float _pushJumpForce = 1.5f;
                    float _pushJumpForwardForce = 1f;

                    // Moving at (2, 0, 0) while facing +x and upright, adding 1.5 up and 1 forward
                    // gives (3, 1.5, 0); the vertical speed is then set to 1.5 whatever it was.
                    _parentCreep._pathFindCtrl._rb.velocity += _parentCreep.transform.up.normalized * _pushJumpForce;
                    _parentCreep._pathFindCtrl._rb.velocity += _parentCreep.transform.forward.normalized * _pushJumpForwardForce;
                    _parentCreep._pathFindCtrl._rb.velocity = new Vector3(_parentCreep._pathFindCtrl._rb.velocity.x, _pushJumpForce, _parentCreep._pathFindCtrl._rb.velocity.z);
                }

                _pushJumpBuffer = 1;
            }
        }
    }
}
