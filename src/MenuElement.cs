/*
 * Shows and hides a UI panel by easing it between two states held in rectValue: index 0 is the
 * hidden state and index 1 the shown one. Depending on lerpType, these are used as anchored
 * positions or scales, or ignored in favour of canvas alpha. EnableElement only flips isEnabled,
 * and LateUpdate animates every frame with unscaled time, so panels keep moving while the time
 * scale is zero. Init_StartElement snaps the panel to its end state on Start, on OnEnable and
 * through Init_UpdateAllElements.
 */
using UnityEngine;

public class MenuElement : MonoBehaviour
{
    public bool isEnabled = false;
    public RectTransform menuRect;
    public enum LerpType { Positional, Scale, Fade };
    [SerializeField]
    public LerpType lerpType = LerpType.Positional;
    [SerializeField]
    public Vector2[] rectValue = null;
    [SerializeField]
    public float lerpSpeed = 15f;
    [SerializeField]
    public CanvasGroup _canvasGroup = null;
    [SerializeField]
    public bool _startDisabledOnEnable = true;
    public bool _isSelected;
    public bool _continueCoroutine;
    public int _incrementValue = 1;
    public GameObject _objectToTrack;

    // Enable the element
    public void EnableElement(bool isTrue)
    {
        this.isEnabled = isTrue;
        // _continueCoroutine always holds the opposite of isEnabled.
        _continueCoroutine = !isTrue;
    }

    public void Refresh_MenuVisibility()
    {
        isEnabled = _isSelected;
    }

    public static void Init_UpdateAllElements()
    {
        // FindObjectsOfType returns only active objects, so inactive panels are not snapped here.
        foreach (MenuElement _element in FindObjectsOfType<MenuElement>())
            _element.Init_StartElement();
    }

    // Start is called before the first frame update
    public void Start()
    {
        Init_StartElement();
    }

    public void OnEnable()
    {
        Init_StartElement();
    }

    /// <summary>
    /// Snaps instead of easing. Panels with _startDisabledOnEnable off are forced to enabled at the
    /// index 0 position.
    /// </summary>
    public void Init_StartElement()
    {

        if (isEnabled)
        {
            menuRect.anchoredPosition = new Vector2(rectValue[1].x, rectValue[1].y);
            _canvasGroup.alpha = 1f;
        }
        else if (_startDisabledOnEnable)
        {
            isEnabled = false;
            menuRect.anchoredPosition = rectValue.Length > 0 ? new Vector2(rectValue[0].x, rectValue[0].y) : new Vector2(rectValue[1].x, rectValue[1].y);
            _canvasGroup.alpha = 0f;
        }
        else
        {
            isEnabled = true;
            menuRect.anchoredPosition = new Vector2(rectValue[0].x, rectValue[0].y);
            _canvasGroup.alpha = 1f;
        }
    }


    // Defines lerp speed
    public void LateUpdate()
    {
        // Hide the UI window
        if (!isEnabled && _startDisabledOnEnable)
        {
            // Disabled elements with _startDisabledOnEnable off match neither branch and stay
            // where they are.
            switch (lerpType)
            {
                case LerpType.Positional:
                    // Each frame the position moves a fraction lerpSpeed × unscaled frame time
                    // toward the hidden point: 0.24 at speed 15 and a 0.016 s frame.
                    menuRect.anchoredPosition = Vector2.Lerp(menuRect.anchoredPosition, rectValue[0], lerpSpeed * Time.unscaledDeltaTime);
                    break;
                case LerpType.Scale:
                    menuRect.localScale = Vector3.Lerp(menuRect.localScale, rectValue[0], lerpSpeed * Time.unscaledDeltaTime);
                    break;
                case LerpType.Fade:
                    // Fading out runs at half lerpSpeed and fading in, below, at a quarter. With
                    // lerpSpeed 15 and a 0.016 s frame, alpha moves 12% of the way per frame when
                    // fading out and 6% when fading in.
                    _canvasGroup.alpha = Mathf.Lerp(_canvasGroup.alpha, 0f, (lerpSpeed * 0.5f) * Time.unscaledDeltaTime);
                    break;
            }
        }
        // Display the UI window
        else if (isEnabled)
        {
            switch (lerpType)
            {
                case LerpType.Positional:
                    menuRect.anchoredPosition = Vector2.Lerp(menuRect.anchoredPosition, rectValue[1], lerpSpeed * Time.unscaledDeltaTime);
                    break;
                case LerpType.Scale:
                    menuRect.localScale = Vector3.Lerp(menuRect.localScale, rectValue[1], lerpSpeed * Time.unscaledDeltaTime);
                    break;
                case LerpType.Fade:
                    _canvasGroup.alpha = Mathf.Lerp(_canvasGroup.alpha, 1f, (lerpSpeed * 0.25f) * Time.unscaledDeltaTime);
                    break;
            }
        }
    }
}
