/*
 * Shows the death prompt for the local player. Each frame it checks whether the main player is
 * dead, counts up a buffer before opening the window, and closes it and clears state once the
 * player lives. Releasing the soul sends one respawn command.
 */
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
        _deathPromptElement.EnableElement(false);
    }
    public void Update()
    {
        Handle_DeathPromptWindow();
    }
    // The prompt opens a while after the local player dies, and closes once it lives again.
    public void Handle_DeathPromptWindow()
    {
        bool _isDead = Player._mainPlayer != null && Player._mainPlayer._currentPlayerCondition == PlayerCondition.DEAD;

        if (!_isDead)
        {
            // Clearing the buffer and the request flag here lets the next death start a fresh
            // delay and allows a new release.
            _currentPromptBuffer = 0;
            _requestedRecall = false;
            if (_deathPromptElement.isEnabled)
                _deathPromptElement.EnableElement(false);
            return;
        }

        _currentPromptBuffer += Time.deltaTime;
        if (_currentPromptBuffer >= _deathPromptOpenBuffer && !_deathPromptElement.isEnabled)
            _deathPromptElement.EnableElement(true);

        // The release button stays disabled after a request, until the player is alive again.
        _releaseSoulButton.interactable = !_requestedRecall;
    }
    public void Init_ReleaseSoul()
    {
        // Guards against sending more than one respawn command per death.
        if (_requestedRecall)
            return;

        _requestedRecall = true;
        Player._mainPlayer.Cmd_Respawn();
        _deathPromptElement.EnableElement(false);
    }
    public void Init_UseTear()
    {

    }
}
