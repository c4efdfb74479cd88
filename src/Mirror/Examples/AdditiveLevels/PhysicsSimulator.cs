/*
 * Steps the physics scene of this object's own scene by the fixed timestep on each FixedUpdate
 * while simulatePhysicsScene is true.
 */
using UnityEngine;

namespace Mirror.Examples.AdditiveLevels
{
    public class PhysicsSimulator : MonoBehaviour
    {
        public PhysicsScene physicsScene;
        public bool simulatePhysicsScene = true;

        /// <summary>
        /// The scene is captured once here, so moving the object to another scene afterwards keeps
        /// stepping the original one.
        /// </summary>
        public void Awake() => physicsScene = gameObject.scene.GetPhysicsScene();

        public void FixedUpdate()
        {
            if (simulatePhysicsScene)
                physicsScene.Simulate(Time.fixedDeltaTime);
        }
    }
}
