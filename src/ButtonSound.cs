/*
 * Requires an AudioSource and holds hover and click clips for a button, receiving pointer enter
 * and click events through the EventSystem handler interfaces.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class ButtonSound : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    public Button _button;

    public AudioClip _hoverSoundClip;
    public AudioClip _clickSoundClip;

    public AudioSource _aSrc;


    public void Awake()
    {

    }
    public void Start()
    {

    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        
    }
    public void OnPointerClick(PointerEventData eventData)
    {

    }
}
