using UnityEngine;
using UnityEngine.UI;

public class DeathPromptManager : MonoBehaviour
{
    [Header("Death Prompt UI")]
    [SerializeField] public MenuElement _deathPromptElement;
    [SerializeField] public Button _releaseSoulButton;
    [SerializeField] public Button _useTearButton;
    [SerializeField] public Text _useTearButtonText;
    [SerializeField] public float _deathPromptOpenBuffer;
    public float _currentPromptBuffer;
    public bool _requestedRecall;


    public void Start()
    {
        
    }
    public void Update()
    {

    }
    public void Handle_DeathPromptWindow()
    {

    }
    public void Init_ReleaseSoul()
    {

    }
    public void Init_UseTear()
    {

    }
}
