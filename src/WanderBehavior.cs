using UnityEngine;
using Mirror;

[RequireComponent(typeof(RaycastPathFinder))]
public class WanderBehavior : NetworkBehaviour
{
    public RaycastPathFinder _pathFindCtrl;
    [Header("Wandering Behavior")]
    public float _wanderingRadius;
    public float _wanderResetFloor;
    public float _wanderResetCeiling;
    public Transform _wanderPositionTarget;
    public float _wanderResetTimer;
    public float _currentWanderResetTimer;
    public bool _disableWanderBehavior;
    public bool _suppressEntityDetection;
    public bool _suppressFollow;


    public void Awake()
    {
    }

    public void Update()
    {
    }

    public override void OnStartClient()
    {

    }

    [ServerCallback]
    public void Handle_WanderingBehavior()
    {

    }

    [ServerCallback]
    public void New_WanderPosition()
    {

    }

    public void InitWander2D(Creep _creep)
    {
        _pathFindCtrl = _creep._pathFindCtrl;

        if (_creep._scriptCreep == null)
            return;

        _wanderingRadius = _creep._scriptCreep._pathfindParams._wanderingRadius;
        _wanderResetFloor = _creep._scriptCreep._pathfindParams._wanderResetFloor;
        _wanderResetCeiling = _creep._scriptCreep._pathfindParams._wanderResetCeiling;
        _disableWanderBehavior = !_creep._scriptCreep._pathfindParams._wanderingPathfinder;
    }

    public void Reset()
    {
        _currentWanderResetTimer = _wanderResetTimer;
        _suppressFollow = false;

        if (_pathFindCtrl != null)
            _pathFindCtrl._target = null;
    }

    public void InitMoveTo(Vector3 _position)
    {
        _wanderPositionTarget.position = _position;
        _pathFindCtrl._target = _wanderPositionTarget;
    }

    public void OnDestroy()
    {

    }
}
