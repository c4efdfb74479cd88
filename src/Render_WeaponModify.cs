/*
 * A MonoBehaviour type for weapon rendering that declares no members.
 */
using UnityEngine;

public class Render_WeaponModify : MonoBehaviour
{
}
