/*
 * A memberless marker component; GameStart adds it to spawners' spawn positions and teleport
 * points.
 */
using UnityEngine;

public class CreepSpawnFlag : MonoBehaviour
{
}
