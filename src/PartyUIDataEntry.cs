/*
 * One party member row in the HUD. While _player is set, Update copies that player's nickname, map
 * name, level, PVP state, race emblem, class icon and health/mana fractions into the row every
 * frame. While it is null, the row's texts, bars, avatar and versus tag are emptied.
 * PartyUIManager decides which player each row shows.
 */
using UnityEngine;
using UnityEngine.UI;
using Mirror;

public class PartyUIDataEntry : MonoBehaviour
{
    [Header("Party UI Data Entry")]
    public Player _player;
    public NetworkIdentity _netID;

    [Space]
    [SerializeField]
    public Text _playerNameText = null;
    [SerializeField]
    public Text _playerLevelCounterText = null, _playerMapLocationText = null;
    [SerializeField]
    public GameObject _playerVersusTagObject = null, _partyLeaderCrownObject = null;
    [SerializeField]
    public Image _raceAvatar = null, _healthbarFill = null, _manabarFill = null, _classIcon = null;

    public void Update()
    {
        if (_player != null)
        {
            _playerNameText.text = _player._nickname;

            _playerMapLocationText.text = _player._playerMapInstance._mapName;

            // Fills are raw current/max ratios with no smoothing; for example, 30 of 120 mana
            // gives 0.25.
            _manabarFill.fillAmount = (float)_player._statusEntity._currentMana / (float)_player._pStats._statStruct._maxMana;
            _healthbarFill.fillAmount = (float)_player._statusEntity._currentHealth / (float)_player._pStats._statStruct._maxHealth;

            _playerLevelCounterText.text = "" + _player._pStats._currentLevel;

            _playerVersusTagObject.SetActive(_player._pPvp._currentVersusCondition == VersusCondition.PVP);

            if (_player._pVisual._playerRaceModel is PlayerRaceModel _raceModel)
            {
                // Without scriptable race data the rest of the frame is skipped, including the
                // level text activation below.
                if (_raceModel._scriptablePlayerRace == null)
                    return;

                _raceAvatar.sprite = _raceModel._scriptablePlayerRace._raceEmblemIcon;

                if (_player.TryGetComponent<PlayerStats>(out PlayerStats _stats))
                {
                    _classIcon.sprite = _stats._class != null ? _stats._class._classIcon : null;
                }
            }

            if (_playerLevelCounterText.IsActive() == false)
                _playerLevelCounterText.gameObject.SetActive(true);
        }
        else
        {
            _playerNameText.text = _playerMapLocationText.text = null;

            _playerLevelCounterText.text = null;
            _manabarFill.fillAmount = _healthbarFill.fillAmount = 0f;
            _raceAvatar.sprite = null;

            _playerVersusTagObject.SetActive(false);

            return;
        }
    }
}
