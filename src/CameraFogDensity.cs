/*
 * A component with no members: it carries no data or behaviour of its own.
 */
using UnityEngine;

public class CameraFogDensity : MonoBehaviour
{
}
