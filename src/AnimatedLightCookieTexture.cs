/*
 * Cycles a light's cookie through a texture array: a coroutine waits _framerate seconds, assigns
 * the current texture, moves the index on (wrapping to 0 past the end), then starts a fresh copy
 * of itself, so the texture changes once per wait.
 */
using System.Collections;
using UnityEngine;

public class AnimatedLightCookieTexture : MonoBehaviour
{
    [SerializeField] public Light _lightSource;
    [SerializeField] public Texture[] _lightCookieTextures;
    [SerializeField] public float _framerate;
    public int _currentTexIndex;

    public void Start()
    {
        StartCoroutine(AnimateTextures());
    }

    public IEnumerator AnimateTextures()
    {
        yield return new WaitForSeconds(_framerate);

        _lightSource.cookie = _lightCookieTextures[_currentTexIndex];
        _currentTexIndex += 1;

        if (_currentTexIndex >= _lightCookieTextures.Length)
        {
            _currentTexIndex = 0;
        }

        StartCoroutine(AnimateTextures());
    }
}
