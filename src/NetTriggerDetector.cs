/*
 * Works on the server only: any collider belonging to a Player that enters this trigger fires the
 * linked NetTrigger's message.
 */
using Mirror;
using UnityEngine;

public class NetTriggerDetector : MonoBehaviour
{
    public NetTrigger _netTrigger;

    public void OnTriggerEnter(Collider other)
    {
        if (NetworkServer.active && _netTrigger != null && other.GetComponentInParent<Player>() != null)
        {
            _netTrigger.Init_SendTriggerMessage();
        }
    }
}
