/*
 * Abstract Unity component base holding references to a 3D mesh collider and a 2D polygon
 * collider.
 */
using UnityEngine;
using Mirror;

namespace CustomPrimitiveColliders
{
    public abstract class BaseCustomCollider : MonoBehaviour
    {
        public MeshCollider m_meshCollider;
        public PolygonCollider2D m_polygonCollider2d;
    }
}
