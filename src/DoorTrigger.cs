/*
 * Drives a door's LerpPosition from a networked open flag. The server calls set the synced
 * _isOpen, and each instance's Update moves the lerp target to point 1 when open and back to point
 * 0 when closed. Closing can also start a timed coroutine that flips _initIndexSwitch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class DoorTrigger : NetworkBehaviour
{
    [Header("Door Trigger Parameters")]
    [SerializeField]private LerpPosition _doorLerpPosition;
    [SerializeField]private float _timeBeforeIndexSet = 3;
    [SyncVar]public bool _isOpen;
    private bool _initIndexSwitch;

    [ServerCallback]
    public void Server_OpenDoor()
    {
        _isOpen = true;
    }

    [ServerCallback]
    public void Server_CloseDoor()
    {
        _isOpen = false;
    }

    /// <summary>
    /// This runs in the editor, so the LerpPosition on this same object is picked up without manual
    /// assignment.
    /// </summary>
    protected override void OnValidate()
    {
        _doorLerpPosition = GetComponent<LerpPosition>();      
    }

    public void Update()
    {
        Handle_DoorLerpPosition();
    }

    public void Handle_DoorLerpPosition()
    {
        if(_isOpen)
        {
            if(_doorLerpPosition.CurrentIndex == 0)
            {
                _doorLerpPosition.CurrentIndex = 1;              
            }
        }
        else
        {
            if (_doorLerpPosition.CurrentIndex == 1)
            {
                _doorLerpPosition.CurrentIndex = 0;

                // A close starts the timer only while _initIndexSwitch is false; Init_DoorIndex
                // flips it after _timeBeforeIndexSet seconds for index 0, or at the end of the
                // frame for index 1.
                if (!_initIndexSwitch)
                    StartCoroutine(Init_DoorIndex(_doorLerpPosition.CurrentIndex));
            }
        }
    }

    public IEnumerator Init_DoorIndex(int _doorIndex)
    {
        if (_doorIndex == 0)
        {
            yield return new WaitForSeconds(_timeBeforeIndexSet);
        }
        else if(_doorIndex == 1)
        {
            yield return new WaitForEndOfFrame();
        }

        _initIndexSwitch = !_initIndexSwitch;
    }
}
