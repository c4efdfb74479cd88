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

    public void Start()
    {
        
    }
    public void Init_ErrorPrompt(string text)
    {
        
    }
    public void Update()
    {
        
    }
}
