/*
 * Lets a friendly NPC react to a projectile that is not a player's. The first such hit fires the
 * NPC event with the set animation and achievement tag and starts a one-second buffer that blocks
 * further hits. When that buffer runs out, the hitbox object destroys itself.
 */
using UnityEngine;

public class FriendlyNPC_Hitbox : MonoBehaviour
{
    public NetNPC _npc;
    [SerializeField]private float _disableHitboxBuffer;
    [SerializeField]private string _animToEvoke;
    [SerializeField]private string _achievementTag;

    public void Awake()
    {
        _npc = GetComponentInParent<NetNPC>();
    }

    public void Update()
    {
        if(_disableHitboxBuffer > 0)
        {
            _disableHitboxBuffer -= Time.deltaTime;

            if (_disableHitboxBuffer <= 0)
                Destroy(this.gameObject);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("Projectile"))
        {
            if (_disableHitboxBuffer > 0)
                return;

            ProjectileObject _proj = other.GetComponent<ProjectileObject>();

            if(!_proj._isPlayerProjectile)
            {
                _npc.Facilitate_NPCEvent(_animToEvoke, _achievementTag);
                _disableHitboxBuffer = 1;
            }
        }
    }
}
