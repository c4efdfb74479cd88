/*
 * A networked prop that breaks once, on the server, when a combat hitbox enters it from a
 * projectile or from a living entity that is neither a player nor a breakable. Breaking spawns one
 * random item from the loot table plus the table's currency as network items, sets the synced
 * broken flag, has every client play the break sound and effect, and destroys the object 20
 * seconds later. Update hides the visual on any peer once it sees the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class BreakableObject : NetworkBehaviour
{
    /// <summary>
    /// Taken from this object in Awake; each spawned drop asks it for its own drop position.
    /// </summary>
    public ItemDropEntity _itemDropEntity;

    [Header("Breakable Object")]
    [SerializeField] public ScriptableLootTable _scriptLootTable;
    [SerializeField] public Collider _breakableCollider;
    [SyncVar] public bool _isBroken;

    [Space]
    [SerializeField] public GameObject _objectVisualObject;
    [SerializeField] public ParticleSystem _breakEffect;

    public AudioSource _aSrc;

    public void Awake()
    {
        _itemDropEntity = GetComponent<ItemDropEntity>();
    }

    public void Update()
    {
        if (_isBroken)
        {
            if (_objectVisualObject.activeSelf)
            {
                _objectVisualObject.SetActive(false);
            }
        }
    }

    [ServerCallback]
    public void OnTriggerEnter(Collider other)
    {
        if (!_isBroken)
        {
            // Only trigger colliders tagged as combat hitboxes count; solid colliders are ignored.
            if (other.isTrigger)
            {
                if (other.CompareTag("entity_combat_hitbox"))
                {
                    // the hitbox's entity: a projectile is its own, any other hitbox its owner's
                    ProjectileObject _projectileHit = other.gameObject.GetComponentInParent<ProjectileObject>();
                    StatusEntity _entityHit = _projectileHit != null ? null : other.gameObject.GetComponentInParent<StatusEntity>();

                    if (_projectileHit != null || _entityHit != null)
                    {
                        // Non-projectile hitboxes from a player, another breakable or a dead
                        // entity do nothing, while a player's projectile does break it.
                        if (_projectileHit == null && (_entityHit.isPlayer || _entityHit.GetComponent<BreakableObject>() != null || _entityHit._isDead == true))
                        {
                            // Player Object, Breakable Object || Immortal.
                        }
                        else
                        {
                            // Creep Object || Is Alive. (Projectiles use this instead of player.)

                            int _lootIndex = UnityEngine.Random.Range(0, _scriptLootTable._itemDrops.Length);

                            // Int Random.Range excludes its upper bound, so a table of 4 drops
                            // yields an index from 0 to 3.
                            ItemDrop _itemDropEntry = _scriptLootTable._itemDrops[_lootIndex];
                            // the loot is the projectile's shooter's when a player shot it, else no one's
                            GameObject _shooter = _projectileHit != null ? other.GetComponent<CombatCollider>()._parentObject : null;
                            NetworkIdentity _lootTag = _shooter != null && _shooter.GetComponent<Player>() != null ? _shooter.GetComponent<NetworkIdentity>() : null;
                            // the item and the gold apart, as a creep drops them
                            GameManager._current.Server_SpawnNetItemObject(gameObject, new ItemData { _itemName = _itemDropEntry._item._itemName, _quantity = _itemDropEntry._dropQuantity }, _lootTag, _itemDropEntity.Get_DropPosition(), 0, gameObject.scene);
                            GameManager._current.Server_SpawnNetItemObject(gameObject, new ItemData { _itemName = "" }, _lootTag, _itemDropEntity.Get_DropPosition(), _scriptLootTable._currencyAmount, gameObject.scene);

                            // The flag is set before the RPC and the removal, so any later hitbox
                            // within the 20-second window finds the object already broken.
                            _isBroken = true;
                            Rpc_Break(gameObject.transform.position);
                            StartCoroutine("Init_RemoveBreakableObject");
                        }
                    }
                }
            }
        }
    }

    [ClientRpc]
    public void Rpc_Break(Vector3 _originPos)
    {
        // Runs on each client: plays the sound and spawns a copy of the effect at the object's own
        // position and rotation.
        _aSrc.Play();

        Instantiate(_breakEffect, gameObject.transform.position, gameObject.transform.rotation);
    }

    [ServerCallback]
    public IEnumerator Init_RemoveBreakableObject()
    {
        // The collider is switched off at once, before the 20-second wait, so no further triggers
        // arrive.
        _breakableCollider.enabled = false;

        yield return new WaitForSeconds(20f);

        NetworkServer.Destroy(this.gameObject);
    }
}
