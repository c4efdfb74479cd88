/*
 * Shows a single error message at full opacity with a sound, holds it for a stay time, then fades
 * it out. Each new message resets the text, opacity and timer, cancelling any fade in progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class ErrorPromptTextManager : MonoBehaviour
{
    public static ErrorPromptTextManager current;



    [Header("Error Prompt UI Params")]
    [SerializeField] public CanvasGroup errorPromptGroup;
    [SerializeField] public Text errorPromptText;
    [SerializeField] public float errorPromptFadeTime;
    [SerializeField] public float _errorPromptStayTime;
    [SerializeField] public AudioSource _errorSoundASrc;

    public bool isFadingPrompt;

    public float _errorPromptTimer;

    public void Start()
    {
        // Set in Start, so callers must not use it before this Start has run.
        current = this;
        errorPromptGroup.alpha = 0f;
    }
    public void Init_ErrorPrompt(string text)
    {
        errorPromptText.text = text;
        errorPromptGroup.alpha = 1f;
        _errorSoundASrc.Play();
        _errorPromptTimer = _errorPromptStayTime;
        isFadingPrompt = false;
    }
    public void Update()
    {
        // the prompt stays a while, then fades out
        if (_errorPromptTimer > 0)
        {
            _errorPromptTimer -= Time.deltaTime;
            isFadingPrompt = _errorPromptTimer <= 0;
        }
        else if (isFadingPrompt)
        {
            // With a fade time of 0.5 the opacity drops 2 per second, so it reaches 0 after half a
            // second.
            errorPromptGroup.alpha -= Time.deltaTime / errorPromptFadeTime;
            isFadingPrompt = errorPromptGroup.alpha > 0f;
        }
    }
}
