/*
 * Runs the load-screen sequence for a new scene. Awake registers the first instance as _current,
 * locks the cursor and shows the load effects. 1.5 s later _loadInteractionBuffer is set, and the
 * screen waits for _isIntroDialog to clear, turns off its render camera, and starts fading out a
 * second later. FixedUpdate raises or lowers the fade group's alpha while the camera object stays
 * active, and Handle_InitiateFade gives other callers a timed fade in and out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Mirror;
using UnityEngine.UI;

public class LoadSceneManager : MonoBehaviour
{
    //Manage the Load Screen Sequence for the new scene

    public static LoadSceneManager _current;
    [Header("Load Scene Management")]
    [SerializeField]private Camera _renderLoadSceneCamera;
    [SerializeField]private GameObject _loadConeEffectObject;
    [SerializeField]private ParticleSystem _loadSwirlEffect;
    [SerializeField]private ParticleSystem _loadIcoEffect;
    [SerializeField]private ParticleSystem _loadCursorEffect;
    [SerializeField]private Rigidbody _loadCursorRb;
    [SerializeField]private float _loadCursorSpeed;
    [SerializeField]private CanvasGroup _fadeGroup;
    [SerializeField]private AudioSource _aSrc;

    [Header("Fade In / Out")]
    public bool _isLoadingScreen;
    public bool _loadInteractionBuffer;
    private bool _fadeIn;
    [Header("Introduction Assets")]
    [SerializeField]private CanvasGroup _newCharacterMessageGroup;
    [SerializeField]private Text _newCharacterMessageText;
    [SerializeField]private ParticleSystem _introEffect;
    [SerializeField]private AudioSource _aSrc_introNoise;
    [SerializeField]private AudioClip _introNoise_00, _introNoise_01,_introNoise_02;
    public bool _timeoutPrediction, _isIntroDialog;

    public void Awake()
    {
        // Later instances leave _current pointing at the first one.
        if(_current == null)
        {
            _current = this;
        }

        Cursor.lockState = CursorLockMode.Locked;

        Init_LoadScreen();
    }

    public void Update()
    {
        // Once the cursor effect object is inactive, _timeoutPrediction becomes true three seconds
        // later.
        if(!_timeoutPrediction && _loadCursorEffect.gameObject.activeInHierarchy != true)
        {
            StartCoroutine(Buffer_TimeoutPrediction());
        }
    }

    public IEnumerator Buffer_TimeoutPrediction()
    {
        yield return new WaitForSeconds(3.0f);
        _timeoutPrediction = true;
    }

    public void FixedUpdate()
    {
        if(_renderLoadSceneCamera.gameObject.activeInHierarchy)
            Handle_FadeEffect();
    }

    public void Handle_FadeEffect()
    {
        // The fade after the load screen ends runs 1.25 times faster: at a 0.02 s fixed step alpha
        // changes by 0.025 per step, about 0.8 s for a full fade against 1 s otherwise.
        float speedScaler = 1;

        if(_fadeIn)
        {
            speedScaler = 1.25f;
        }

        float sdTime = Time.fixedDeltaTime * speedScaler;

        if(_isLoadingScreen)
        {
            _fadeGroup.alpha += sdTime;
        }
        else
        {
            _fadeGroup.alpha -= sdTime;
        }
    }

    public void Init_LoadScreen()
    {
        LoadScreen_Effect();
    }

    public void LoadScreen_Effect()
    {
        _isLoadingScreen = true;
        _loadInteractionBuffer = false;

        _loadIcoEffect.gameObject.SetActive(true);
        _loadCursorEffect.gameObject.SetActive(true);

        Invoke(nameof(AllowCursorMove), 1.5f);
    }

    public void AllowCursorMove()
    {
        _loadInteractionBuffer = true;
        StartCoroutine(Init_IntroDialog());
    }

    public IEnumerator Init_IntroDialog()
    {
        // This is polled at the end of each frame, so the load screen stays up as long as the
        // intro dialog flag is set.
        while(_isIntroDialog)
        {
            yield return new WaitForEndOfFrame();
        }

        Disable_LoadScreen();
    }

    /* Disable the loadscreen */
    public void Disable_LoadScreen()
    {
        // Disabling the camera component leaves its GameObject active, so FixedUpdate keeps
        // running the fade after this.
        _renderLoadSceneCamera.enabled = false;
        Invoke(nameof(Init_LoadScreenDisable), 1.0f);
    }

    public void Init_LoadScreenDisable()
    {
        _isLoadingScreen = false;
        _fadeIn = true;
    }

    public void Handle_FadeState(bool _fadeState)
    {
        // Any explicit fade state returns the fade to its normal speed.
        _isLoadingScreen = _fadeState;
        _fadeIn = false;
    }

    public void Quick_FadeIn()
    {
        _fadeGroup.alpha = 1f;
    }

    public void Handle_InitiateFade(int _fadeTime)
    {
        Handle_FadeState(true);
        Invoke(nameof(End_Fade), _fadeTime);
    }

    public void End_Fade()
    {
        Handle_FadeState(false);
    }
}
