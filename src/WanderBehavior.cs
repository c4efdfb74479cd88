/*
 * Server-side wandering for an idle creep. Awake creates a separate target transform and reads
 * radius and timer range from the creep's pathfind settings. Each Update counts down a timer while
 * the creep is active and not aggroed; at zero it picks a random point within the radius of its
 * spawner, or of itself without one, and points the pathfinder at the target there. Reset restores
 * the timer and clears the pathfinder target.
 */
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
        // A separate scene object so the target stays put while the creep moves; OnDestroy removes
        // it.
        _wanderPositionTarget = new GameObject(name + "_wanderTarget").transform;
        InitWander2D(GetComponent<Creep>());
    }

    public void Update()
    {
        Handle_WanderingBehavior();
    }

    public override void OnStartClient()
    {

    }

    [ServerCallback]
    public void Handle_WanderingBehavior()
    {
        // an idle creep walks to a new point about its spawn each time its wander timer runs out
        Creep _creep = _pathFindCtrl._creep;
        // Wandering pauses while disabled, while aggroed or in any condition other than active.
        if (_disableWanderBehavior || _creep == null || _creep._aggroedNetObj != null || _creep._currentCreepCondition != CreepCondition.ACTIVE)
            return;

        _currentWanderResetTimer -= Time.deltaTime;
        if (_currentWanderResetTimer > 0f)
            return;

        // Each wait is random between floor and ceiling: with 3 and 6, the next point is picked 3
        // to 6 seconds later.
        _currentWanderResetTimer = Random.Range(_wanderResetFloor, _wanderResetCeiling);
        New_WanderPosition();
    }

    [ServerCallback]
    public void New_WanderPosition()
    {
        Creep _creep = _pathFindCtrl._creep;
        Vector3 _origin = _creep._parentCreepSpawner != null ? _creep._parentCreepSpawner.transform.position : transform.position;
        // The circle offset is laid on x and z, keeping the origin's height.
        Vector2 _offset = Random.insideUnitCircle * _wanderingRadius;
        InitMoveTo(_origin + new Vector3(_offset.x, 0f, _offset.y));
    }

    public void InitWander2D(Creep _creep)
    {
        _pathFindCtrl = _creep._pathFindCtrl;

        if (_creep._scriptCreep == null)
            return;

        _wanderingRadius = _creep._scriptCreep._pathfindParams._wanderingRadius;
        _wanderResetFloor = _creep._scriptCreep._pathfindParams._wanderResetFloor;
        _wanderResetCeiling = _creep._scriptCreep._pathfindParams._wanderResetCeiling;
        // The first wait after a Reset is the floor value.
        _wanderResetTimer = _wanderResetFloor;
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
        if (_wanderPositionTarget != null)
            Destroy(_wanderPositionTarget.gameObject);
    }
}
