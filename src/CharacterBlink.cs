/*
 * Blinks an eye mesh: when the countdown reaches zero, the first blend shape goes to full weight
 * and a random wait of up to 7 seconds begins.
 */
using UnityEngine;

public class CharacterBlink : MonoBehaviour
{
    [SerializeField] public SkinnedMeshRenderer _eyeRender;

    public float _blinkBuffer;

    public void Update()
    {
        if (_blinkBuffer <= 0f)
        {
            BlinkEffect();
        } else
            {
                _blinkBuffer -= Time.deltaTime;
                _eyeRender.SetBlendShapeWeight(0, 0f); // the eyes open again after the blink's frame
            }
    }

    public void BlinkEffect()
    {
        _blinkBuffer = Random.Range(float.Epsilon, 7f);
        _eyeRender.SetBlendShapeWeight(0, 100f);
    }
}
