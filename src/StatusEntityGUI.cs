using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mirror;

public class StatusEntityGUI : NetworkBehaviour
{
    public StatusEntity _statusEntity = null;
    public Player _isPlayer = null;
    public PlayerStats _pStats = null;
    public PlayerCombat _pCombat = null;
    public PlayerVisual _pVisual = null;

    public Creep _isCreep = null;

    [Header("Status Entity UI")]
    [SerializeField]
    public NameTagElement _nameTagElement = null;
    public string _lvlDisp = null;

    [SerializeField]
    public GameObject _healthBarObject = null;
    [SerializeField]
    public Image _healthBarFill = null;
    public float _healthFillAmount = 0f;

    [Space]
    [SerializeField]
    public CanvasGroup _stamWheelGroup = null;
    [SerializeField]
    public Image _stamWheelFill = null, _stamWheelGhostFill = null, _stamWheelBackdrop = null;
    public float _stamFillAmount = 0f, _stamGhostFillAmount = 1f;


    [Space]
    public List<DamageNumberSlot> _floatNumberSlots = null;



    public void Awake()
    {
        if (_statusEntity == null)
            _ = TryGetComponent<StatusEntity>(out _statusEntity);
    }

    public void Update()
    {
        Client_Iterate_FloatNumberSlots();
    }




    [ClientCallback]
    public void Client_Iterate_FloatNumberSlots()
    {
        if (_floatNumberSlots.Count <= 0)
            return;


        for (int i = 0; i < _floatNumberSlots.Count; ++i)
        {
            DamageNumberSlot _numSlot = _floatNumberSlots[i];

            if (_numSlot._text_dNum.gameObject.activeInHierarchy)
            {
                _numSlot._textSkinBase.anchoredPosition = Vector2.Lerp(_numSlot._textSkinBase.anchoredPosition, new Vector2(Random.Range(-15, 15), Random.Range(5, 15)), Time.deltaTime * 6);

                _numSlot._text_dNum.text = "" + _numSlot._floatingNumber;

                _numSlot._animCon.SetBool("_dNum_activated", true);

                _numSlot._currentLifespan -= Time.fixedDeltaTime;
                if (_numSlot._currentLifespan < 0)
                {
                    _numSlot._animCon.SetBool("_dNum_activated", false);

                    if (_numSlot._textSkinBase.localScale.x <= 0.025f)
                        _numSlot._text_dNum.gameObject.SetActive(false);
                }
            }
        }
    }





    [ClientCallback]
    public void Client_NameTagDisplay()
    {
        string _setNickName = _statusEntity._nicknameEntry;

        if (_statusEntity._scriptBuild)
            _setNickName = _statusEntity._scriptBuild._buildName;
         else if (_isCreep)
            _setNickName = _statusEntity._scriptBuild._buildName;
        

        _nameTagElement._nicknameText.text = _setNickName + _lvlDisp;
    }


    [ClientCallback]
    public void Client_HealthbarDisplay()
    {
        int _maxHealth = _statusEntity._maxHealth;

        if (_maxHealth == 0 || _statusEntity._health <= 0)
        {
            if (_isPlayer.enabled && _healthBarObject.activeSelf == false && (_isPlayer == GameManager._current._actor))
                _healthBarObject.SetActive(true);
            else
                _healthBarObject.SetActive(false);

            return;
        }
        else
        {
            if (_isPlayer.enabled && _healthBarObject.activeSelf == false && (_isPlayer == GameManager._current._actor)) _healthBarObject.SetActive(true);

            _healthFillAmount = Mathf.Lerp(_healthFillAmount, (_statusEntity._health * 1f) / (_statusEntity._maxHealth * 1f), 10f * Time.deltaTime);

            _healthBarFill.fillAmount = _healthFillAmount;
        }
    }


    [ClientCallback]
    public void Client_StaminaWheelDisplay()
    {
        if (_pStats._maxStamina <= 0
            ||
            (_isCreep ? (!_isCreep._isPriorityTarget && _isCreep._raceLevel <= 0) : false)
            ||
            (_pStats._st <= 0 && _pStats._maxStamina <= 0)
            ||
            (_pStats._unopposedOutputMulti < 1)
            )
        {
            _stamWheelGroup.alpha = 0f;
            return;
        }
        else
            _stamWheelGroup.alpha = 1f;

        _stamFillAmount = Mathf.Lerp(_stamFillAmount, (_pStats._st * 1f) / (_pStats._maxStamina), (0.0001f + Time.deltaTime * 2) * 5);

        if (_stamWheelFill.fillAmount <= 0.015f || _pCombat._poisedParry)
        {
            if (_pCombat._poisedParry)
                _stamFillAmount = 1f;

            _stamGhostFillAmount = 1f;
        }

        if (_pStats._st >= _pStats._maxStamina || _pStats._st > 0 && _pStats._st >= _pStats._utilizedStamina)
        {
            _stamWheelBackdrop.color = new(0, 0.2f, 0.033f);
            _stamWheelFill.color = GlobalColorCodes._current.mGreenLime;
        }
        else if (_pCombat._stamBuffer > Time.time)
        {
            _stamWheelBackdrop.color = new(0.2f, 0, 0.033f);
            _stamWheelFill.color = GlobalColorCodes._current.mRedFire;
        }

        _stamWheelFill.fillAmount = _stamFillAmount;

        _stamGhostFillAmount = Mathf.Lerp(_stamGhostFillAmount, (_pStats._utilizedStamina * 1f) / (_pStats._maxStamina), (0.0001f + Time.deltaTime * 0.5f) * 5);

        _stamWheelGhostFill.fillAmount = _stamGhostFillAmount;
    }


    // 'TargetRpc' to cause intended client to display a floating indicator entity at the point of contact for each client
    [TargetRpc]
    public void Target_Display_FloatingNumber(NetworkIdentity _followObj, FloatTextColor _floatTextColor, int _value)
    {
        // Prime float struct
        var _newFloatNumberSlot = new DamageNumberSlot();
        _newFloatNumberSlot._followTarget = _followObj;
        _newFloatNumberSlot._floatTextColor = _floatTextColor;
        _newFloatNumberSlot._floatingNumber = _value;
        _newFloatNumberSlot._currentLifespan = 3f;

        // Check for duplicate floating number slots, replacing them if earlier index legible
        bool _foundDuplicate = false;
        for (int i = 0; i < _floatNumberSlots.Count; ++i)
        {
            DamageNumberSlot _checkSlot = _floatNumberSlots[i];

            if (_checkSlot._followTarget == _followObj)
            {
                float _absTotal = Mathf.Abs(_value + _checkSlot._floatingNumber);

                // Preserve floating text count, update newfloat stack values
                if (_floatTextColor == _checkSlot._floatTextColor && _absTotal < 1000)
                {
                    _newFloatNumberSlot._floatingNumber = _value + _checkSlot._floatingNumber;
                    _floatNumberSlots[i] = _newFloatNumberSlot;
                    _foundDuplicate = true;
                }
                else
                {
                    _floatNumberSlots[i] = _newFloatNumberSlot;
                }

                break;
            }
        }

        // Add new floating number slot if not found
        if (_foundDuplicate == false)
        {
            _floatNumberSlots.Add(_newFloatNumberSlot);
        }
    }
}
