/*
 * Creep behaviour that overrides the hurt, reset, per-frame and physics-step hooks with empty
 * bodies.
 */
using UnityEngine;
using Mirror;

public class CreepBehavior_carbuncle : CreepBehavior
{
    public override void Behavior_OnHurt()
    {
    }

    public override void Reset_Behavior()
    {
    }

    public override void Behavior_OnUpdate()
    {
    }

    public override void Behavior_OnFixedUpdate()
    {
    }
}
