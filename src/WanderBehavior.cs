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

    public void OnDestroy()
    {

    }
}
