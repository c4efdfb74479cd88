/*
 * Scrolls a texture by adding uvAnimationRate × deltaTime to uvOffset every frame and writing the
 * offset to one material slot while the renderer is enabled. The offset keeps growing while the
 * renderer is disabled, so the texture jumps when it is re-enabled.
 */
using UnityEngine;

public class MoveTexOffset : MonoBehaviour
{
    public Renderer renderer;
    public int materialIndex = 0;
    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
    public string textureName = "_MainTex";

    public Vector2 uvOffset = Vector2.zero;

    public void LateUpdate()
    {
        uvOffset += (uvAnimationRate * Time.deltaTime);
        if (renderer.enabled)
        {
            // renderer.materials returns a copied array and gives this renderer its own material
            // instances.
            renderer.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
        }
    }
}
