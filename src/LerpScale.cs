/*
 * Eases the object's local scale toward setScale each frame by a fraction of lerpSpeed ×
 * deltaTime, and records the scale found on each enable in originScale.
 */
using UnityEngine;
using Mirror;

public class LerpScale : MonoBehaviour
{
    [SerializeField] public float lerpSpeed;

    public Vector3 setScale;
    public Vector3 originScale;
    public bool _isLocked;
    public void OnEnable()
    {
        Apply_OriginScale();
    }
    public void Apply_OriginScale()
    {
        originScale = transform.localScale;
    }
    public void Play_LerpScale()
    {
        _isLocked = true;
        transform.localScale = originScale;
    }
    public void Update()
    {
        // Vector3 inequality is approximate, so easing stops once the scale is within about
        // 0.00001 of the target.
        if (transform.localScale != setScale)
            transform.localScale = Vector3.Lerp(transform.localScale, setScale, lerpSpeed * Time.deltaTime);
    }
}
