/*
 * Drives the UI above an entity with a StatusEntity: floating damage numbers, the name tag text,
 * the health bar and, for players, a stamina wheel. The Client_ methods carry Mirror's
 * ClientCallback, so their bodies only run where a client is active; Update calls them every
 * frame. Floating numbers arrive through the Target_Display_FloatingNumber TargetRpc, which is
 * sent to the client owning this object and merges hits on the same target into one slot.
 */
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
        // Falls back to the StatusEntity on the same GameObject when none is assigned.
        if (_statusEntity == null)
            _ = TryGetComponent<StatusEntity>(out _statusEntity);
    }

    public void Update()
    {
        Client_Iterate_FloatNumberSlots();
        Client_NameTagDisplay();
        Client_HealthbarDisplay();

        if (_isPlayer)
            Client_StaminaWheelDisplay();
    }




    [ClientCallback]
    public void Client_Iterate_FloatNumberSlots()
    {
        if (_floatNumberSlots.Count <= 0)
            return;


        for (int i = 0; i < _floatNumberSlots.Count; ++i)
        {
            DamageNumberSlot _numSlot = _floatNumberSlots[i];

            // Each active number jitters toward a random integer offset, from -15 up to 14
            // horizontally and 5 up to 14 vertically, and its display timer counts down by the
            // fixed timestep per frame. Once the timer is negative, the scale eases back to the
            // origin scale, and the text is hidden when the container's x scale reaches 0.025 or
            // below.
            if (_numSlot._floatValue._textMesh.gameObject.activeInHierarchy)
            {
                _numSlot._floatValue._setNumberContainer.localPosition = Vector2.Lerp(_numSlot._floatValue._setNumberContainer.localPosition, new Vector2(Random.Range(-15, 15), Random.Range(5, 15)), Time.deltaTime * 6);

                _numSlot._floatValue._textMesh.text = "" + _numSlot._floatValue._value;

                _numSlot._floatValue._lerpScaler.Play_LerpScale();

                // The timer starts at 3, so with a 0.02 s fixed timestep a number stays 150 frames
                // before shrinking.
                _numSlot._floatValue._displayTimer -= Time.fixedDeltaTime;
                if (_numSlot._floatValue._displayTimer < 0)
                {
                    _numSlot._floatValue._lerpScaler.Apply_OriginScale();

                    if (_numSlot._floatValue._setNumberContainer.localScale.x <= 0.025f)
                        _numSlot._floatValue._textMesh.gameObject.SetActive(false);
                }
            }
        }
    }





    [ClientCallback]
    public void Client_NameTagDisplay()
    {
        // The status entity's nickname is the fallback. A player's or creep's own name replaces
        // it, and _lvlDisp is appended as is.
        string _setNickName = _statusEntity._nicknameEntry;

        if (_isPlayer)
            _setNickName = _isPlayer._nickname;
         else if (_isCreep)
            _setNickName = _isCreep._creepDisplayName;
        

        _nameTagElement._nicknameText.text = _setNickName + _lvlDisp;
    }


    [ClientCallback]
    public void Client_HealthbarDisplay()
    {
        int _maxHealth = _statusEntity._maxHealth;

        // With zero max health or no health left, the fill is not updated. The bar is switched on
        // only when it belongs to the local player and is currently off; in every other case it is
        // switched off.
        if (_maxHealth == 0 || _statusEntity._currentHealth <= 0)
        {
            if (_isPlayer.enabled && _healthBarObject.activeSelf == false && (_isPlayer == Player._mainPlayer))
                _healthBarObject.SetActive(true);
            else
                _healthBarObject.SetActive(false);

            return;
        }
        else
        {
            if (_isPlayer.enabled && _healthBarObject.activeSelf == false && (_isPlayer == Player._mainPlayer)) _healthBarObject.SetActive(true);

            // Eases at 10 × deltaTime per frame toward current/max, which is 0.16 of the way per
            // 0.016 s frame; 50 of 200 health targets 0.25.
            _healthFillAmount = Mathf.Lerp(_healthFillAmount, (_statusEntity._currentHealth * 1f) / (_statusEntity._maxHealth * 1f), 10f * Time.deltaTime);

            _healthBarFill.fillAmount = _healthFillAmount;
        }
    }


    [ClientCallback]
    public void Client_StaminaWheelDisplay()
    {
        // Hidden when max stamina is 0 or less, or when the entity is a creep of level 0 or less.
        if (_pStats._statStruct._maxStamina <= 0
            ||
            (_isCreep ? (_isCreep._creepLevel <= 0) : false)
            ||
            (_statusEntity._currentStamina <= 0 && _pStats._statStruct._maxStamina <= 0)
            )
        {
            _stamWheelGroup.alpha = 0f;
            return;
        }
        else
            _stamWheelGroup.alpha = 1f;

        // The fill eases with factor (0.0001 + 2 × deltaTime) × 5 and the ghost fill below with
        // (0.0001 + 0.5 × deltaTime) × 5. At a 0.016 s frame these are about 0.16 and 0.04, so the
        // ghost trails the real value and shows recent loss.
        _stamFillAmount = Mathf.Lerp(_stamFillAmount, (_statusEntity._currentStamina * 1f) / (_pStats._statStruct._maxStamina), (0.0001f + Time.deltaTime * 2) * 5);

        // A nearly empty wheel or an open parry window resets the ghost to full; during a parry
        // the fill itself is also forced to full.
        if (_stamWheelFill.fillAmount <= 0.015f || _pCombat._inParryWindow)
        {
            if (_pCombat._inParryWindow)
                _stamFillAmount = 1f;

            _stamGhostFillAmount = 1f;
        }

        // Green when stamina is full or at least at the ghost's level, such as 60 of 100 with the
        // ghost at 0.5. Red while regeneration is delayed. Otherwise the colours from the previous
        // frame stay.
        if (_statusEntity._currentStamina >= _pStats._statStruct._maxStamina || _statusEntity._currentStamina > 0 && _statusEntity._currentStamina >= _stamGhostFillAmount * _pStats._statStruct._maxStamina)
        {
            _stamWheelBackdrop.color = new(0, 0.2f, 0.033f);
            _stamWheelFill.color = new Color(0.6f, 1f, 0.2f);
        }
        else if (_statusEntity._staminaRegenDelay > 0)
        {
            _stamWheelBackdrop.color = new(0.2f, 0, 0.033f);
            _stamWheelFill.color = new Color(1f, 0.25f, 0.1f);
        }

        _stamWheelFill.fillAmount = _stamFillAmount;

        _stamGhostFillAmount = Mathf.Lerp(_stamGhostFillAmount, (_statusEntity._currentStamina * 1f) / (_pStats._statStruct._maxStamina), (0.0001f + Time.deltaTime * 0.5f) * 5);

        _stamWheelGhostFill.fillAmount = _stamGhostFillAmount;
    }


    // 'TargetRpc' to cause intended client to display a floating indicator entity at the point of contact for each client
    [TargetRpc]
    public void Target_Display_FloatingNumber(NetworkIdentity _followObj, FloatTextColor _floatTextColor, int _value)
    {
        // Prime float struct
        var _newFloatNumberSlot = new DamageNumberSlot();
        // Every call spawns new floating text for this hit with a display timer of 3.
        _newFloatNumberSlot._floatValue = GameManager._current.Spawn_FloatingText(_value, _followObj, _floatTextColor, 1f, 1f);
        _newFloatNumberSlot._netObj = _followObj;
        _newFloatNumberSlot._floatTextColor = _floatTextColor;
        _newFloatNumberSlot._floatValue._value = _value;
        _newFloatNumberSlot._floatValue._displayTimer = 3f;

        // Check for duplicate floating number slots, replacing them if earlier index legible
        bool _foundDuplicate = false;
        for (int i = 0; i < _floatNumberSlots.Count; ++i)
        {
            DamageNumberSlot _checkSlot = _floatNumberSlots[i];

            // Only the first slot following the same object is considered.
            if (_checkSlot._netObj == _followObj)
            {
                // Same colour and a combined magnitude under 1000 merge the two: 40 then 25 shows
                // 65, while 600 then 500 (1100) does not.
                float _absTotal = Mathf.Abs(_value + _checkSlot._floatValue._value);

                // Preserve floating text count, update newfloat stack values
                if (_floatTextColor == _checkSlot._floatTextColor && _absTotal < 1000)
                {
                    _newFloatNumberSlot._floatValue._value = _value + _checkSlot._floatValue._value;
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
            // A new slot is added only when no merge happened.
            _floatNumberSlots.Add(_newFloatNumberSlot);
        }
    }
}
