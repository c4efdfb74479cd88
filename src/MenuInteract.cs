/*
 * Locks or frees the cursor for menu interaction.
 */
using UnityEngine;

public class MenuInteract : MonoBehaviour
{
    public static MenuInteract _current;

    public void Awake()
    {
        _current = this;
    }

    public void Handle_CursorState(bool _lockCursor)
    {
        Cursor.lockState = _lockCursor ? CursorLockMode.Locked : CursorLockMode.None;
        Cursor.visible = !_lockCursor;
    }
}
