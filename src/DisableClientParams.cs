/*
 * Client-side flags for hiding fog and prop objects when joining a boss lobby.
 */
using UnityEngine;

public class DisableClientParams : MonoBehaviour
{
    public static DisableClientParams _current;

    [Header("Boss Join")]
    public bool _disableFogGameObjectsOnBossJoin;
    public bool _disablePropsGameObjectsOnBossJoin;

    public void Awake()
    {
        _current = this;
    }

    public void Init_ServerClientSideCleanUp()
    {
        _disableFogGameObjectsOnBossJoin = false;
        _disablePropsGameObjectsOnBossJoin = false;
    }
}
