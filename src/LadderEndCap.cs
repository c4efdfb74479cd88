/*
 * Marks a ladder end. Awake replaces the trigger's scale with 1×7×1 for a bottom cap or 1×20×1 for
 * a top cap. While a player stays inside, _canJumpOff is set, and a top cap launches the local
 * player with its jump force on every physics step.
 */
using UnityEngine;

public class LadderEndCap : MonoBehaviour
{
    [Header("Ladder End Cap")]
    public bool _bottomEndcap = false;
    public bool _canJumpOff;
    [SerializeField]private float _topEndCapJumpForce;

    public void Awake()
    {
        if(_bottomEndcap)
            transform.localScale = new Vector3(1, 7, 1);
        else
            transform.localScale = new Vector3(1, 20, 1);
    }

    public void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("Player"))
            return;

        PlayerStats _p = other.GetComponentInParent<PlayerStats>();

        if(_p != null)
        {
            _canJumpOff = true;

            if(!_bottomEndcap && _p.isLocalPlayer)
            {
                _p._player._pMove.Init_Jump(_topEndCapJumpForce, 0, _p._player._pMove._baseGravityMultiplier);
            }
        }
    }

    public void OnTriggerExit(Collider other)
    {
        // Exit clears the flag for any collider with PlayerStats above it, without the layer test
        // used on stay.
        if (other.GetComponentInParent<PlayerStats>() != null)
            _canJumpOff = false;
    }
}
