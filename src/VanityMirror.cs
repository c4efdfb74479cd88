/*
 * A mirror in the world: the local player standing at it opens the appearance editor on itself with the interact key.
 */
using UnityEngine;

public class VanityMirror : MonoBehaviour
{
    public Collider _mirrorCollider;

    public void Update()
    {
        Player _player = Player._mainPlayer;
        VanityMirrorManager _editor = VanityMirrorManager._current;
        if (_player == null || _editor == null || _editor._isOpen || _player._inChat)
            return;

        if (_mirrorCollider.bounds.Contains(_player.transform.position) && Input.GetKeyDown(InputControlManager.current._interact))
            _editor.StartCoroutine(_editor.Init_MenuElement());
    }
}
