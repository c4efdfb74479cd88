/*
 * Unity component that tags an object with a partition ID string and a session number.
 */
using UnityEngine;

public class FieldZoneNetworkElement : MonoBehaviour
{
	public string _partitionID;

	public int _sessionID;
}
