/*
 * Gives a surface a ground material and ledge flags for movement code to read. Awake copies the
 * starting _canLedgeClimb into _originallyCanLedgeClimb, so that value stays available after
 * runtime changes.
 */
using Mirror;
using UnityEngine;

// this script is for specific terrain types that players can add visuals like footstep sounds

public class GroundType : MonoBehaviour
{
    public GroundMaterial groundMaterial;
    public bool _canLedgeClimb;
    public bool _noForwardForceOnLedgeJump;
    public bool _originallyCanLedgeClimb;
    public LerpPosition _lerpPos;

    public void Awake()
    {
        _originallyCanLedgeClimb = _canLedgeClimb;
    }
    public void Update()
    {
        
    }
}
