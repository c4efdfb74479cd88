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
            _playerNameText.text = _player._nicknameEntry;

            _playerMapLocationText.text = _player._playerMapInstance._mapName;

            _manabarFill.fillAmount = (float)_player._mana / (float)_player._maxMana;
            _healthbarFill.fillAmount = (float)_player._health / (float)_player._maxHealth;

            _playerLevelCounterText.text = "" + _player._accountLevel;

            _playerVersusTagObject.SetActive(_player._pvpMode == 1);

            if (_player.TryGetComponent<RacialAvatar>(out RacialAvatar rA))
            {
                if (rA._racialBuildData == null)
                    return;

                _raceAvatar.sprite = rA._racialBuildData._raceIcon;

                if (_player.TryGetComponent<PlayerStats>(out PlayerStats pS))
                {
                    _classIcon.sprite = pS._pStatStruct._iconRef;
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
