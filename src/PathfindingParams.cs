/*
 * Holds an agent's movement settings: speed and stopping distance, wandering radius with reset
 * floor and ceiling, up and forward forces for height and ledge jumps, and a switch that disables
 * height jumps.
 */
using UnityEngine;

[System.Serializable]
public class PathfindingParams
{
    [Header("Movement Speed")]
    public float _movementSpeed;
    public float _stoppingDistance;

    [Header("Wanderer Params")]
    public bool _wanderingPathfinder;
    public float _wanderingRadius;
    public float _wanderResetFloor;
    public float _wanderResetCeiling;

    [Header("Height / Ledge Jump Check")]
    public float _heightJumpForce;
    public float _heightJumpForwardForce;
    public bool _disableHeightJump;

    [Space]
    public float _ledgeJumpForce;
    public float _ledgeJumpForwardForce;
}
