/*
 * Builds and dresses a player's race model from a synced appearance struct, and relays that
 * player's animations, effects and visibility changes over the network. When the appearance
 * changes, the SyncVar hook either rebuilds the model or repaints it. Create_PlayerRaceModel waits
 * for GameManager and the race, instantiates the race prefab and caches its components. Most later
 * calls go through those cached references, so they need a built model. Networked effects follow
 * one pattern: a Command runs on the server and calls a ClientRpc, which applies the change on
 * each client.
 */
using System.Collections;
using Mirror;
using UnityEngine;

public partial class PlayerVisual : NetworkBehaviour {
	private enum HideRenderType : byte{
		HELM,
		CAPE,
		CHEST,
		LEGGINGS
	}
	public Player _player;
	public PlayerMove _pMove;
	public PlayerSound _pSound;
	public PlayerEquipment _pEquip;
	public PlayerWater _pWater;
	public PlayerCombat _pCombat;
	public PlayerCasting _pCasting;

	/// <summary>
	/// Shader property IDs are looked up once here, so material calls can pass ints instead of
	/// names.
	/// </summary>
	public static readonly int _HUE = Shader.PropertyToID("_Hue");
	public static readonly int _SATURATION = Shader.PropertyToID("_Saturation");
	public static readonly int _BRIGHTNESS = Shader.PropertyToID("_Brightness");
	public static readonly int _CONTRAST = Shader.PropertyToID("_Contrast");
	public static readonly int _TINT = Shader.PropertyToID("_Tint");

	[Header("Player Visual Parameters")]
	[SyncVar(hook = nameof(OnAppearanceStructChange))]
	public PlayerAppearanceStruct _playerAppearanceStruct;
	public GameObject[] _objectsToHideOnSeperateScene;
	public int _facialHair_Int;

	/// <summary>
	/// Mirror calls this hook on clients when the synced struct changes, and Start calls it
	/// directly for the owner. The model is rebuilt only when no model exists or the race name
	/// differs from the new tag. Otherwise the existing model is repainted with the new values.
	/// </summary>
	public void OnAppearanceStructChange(PlayerAppearanceStruct _old, PlayerAppearanceStruct _new){
		// a new race needs its own model; otherwise the model takes the new look
		if(_playerRaceModel == null || _playerRaceModel._scriptablePlayerRace._raceName != _new._setRaceTag){
			if(_raceModelObject != null)
				Destroy(_raceModelObject);
			// Cleared at once because Destroy takes effect later in the frame, and
			// Init_CheckRaceTag checks for null to decide whether a model must be built.
			_playerRaceModel = null;
			StartCoroutine(Create_PlayerRaceModel());
		}
		else{
			Apply_NetworkedCharacterDisplay();
		}
	}

	public void Awake(){
		_player = GetComponent<Player>();
		_pMove = GetComponent<PlayerMove>();
		_pSound = GetComponent<PlayerSound>();
		_pEquip = GetComponent<PlayerEquipment>();
		_pWater = GetComponent<PlayerWater>();
		_pCombat = GetComponent<PlayerCombat>();
		_pCasting = GetComponent<PlayerCasting>();
	}

	public void Start(){
		Init_CheckRaceTag();

		// the owner's look came with its spawn, so no change reaches the hook: its model is built now
		if(_player.isLocalPlayer)
			OnAppearanceStructChange(_playerAppearanceStruct, _playerAppearanceStruct);
	}

	public void Init_CheckRaceTag(){
		// A server-only instance builds no visuals at all.
		if(isServerOnly){
			return;
		}

    //PLAYER APPEARANCE STRUCT OWNER
    if(_player.isLocalPlayer){
      // The owner pushes its struct to the server only when a race tag is set. The server then
      // syncs it back out, which runs the hook on the other clients.
      if(!string.IsNullOrEmpty(_playerAppearanceStruct._setRaceTag)){
  			Cmd_SendNew_PlayerAppearanceStruct(_playerAppearanceStruct);
      }
    }
    else{
      // A remote player builds its model here only if a hook has not already started one.
      if(_player._pVisual._playerRaceModel == null){
        StartCoroutine(Create_PlayerRaceModel());
      }
    }
	}

	public IEnumerator Create_PlayerRaceModel(){
		// Both waits are polled each frame. If the tag never resolves to a race, the coroutine
		// keeps waiting and no model is built.
		while(GameManager._current == null){
			yield return null;
		}
		yield return new WaitUntil(() => GameManager._current.LocateRace(_playerAppearanceStruct._setRaceTag) != null);
		_raceModelObject = Instantiate(GameManager._current.LocateRace(_playerAppearanceStruct._setRaceTag)._raceModel);
	  // The false keeps the prefab's local position and rotation relative to the container, rather
	  // than its world pose.
	  _raceModelObject.transform.SetParent(_raceModelContainer, false);
	  _playerRaceModel = _raceModelObject.GetComponent(typeof(PlayerRaceModel)) as PlayerRaceModel;
	  _raceModelED = _raceModelObject.GetComponent(typeof(RaceModelEquipDisplay)) as RaceModelEquipDisplay;
    _raceModelRenderMod = _raceModelObject.GetComponent(typeof(RenderModify)) as RenderModify;
    // Every animation method below crossfades through this animator, so it must be set before any
    // of them run.
    _visualAnimator = _playerRaceModel._raceAnimator;
    _raceModelRotater = _raceModelObject.GetComponent(typeof(RotateObject)) as RotateObject;

		_playerRaceModel._raceAnimator.enabled = true;

		// the model wears this player's gear and follows this player
		_playerRaceModel._player = _player;
		_raceModelED._pEquip = _pEquip;
		_raceModelED._pCombat = _pCombat;
		_raceModelObject.SetActive(true);
		// These calls need _playerRaceModel and _raceModelED, so they must stay after the cache
		// assignments above.
		Apply_NetworkedCharacterDisplay();
		_pEquip.Set_EquipParams_BySyncStructs();
	}
#region Player Model
	[Header("Player Model")]
	[SerializeField]
	public Transform _raceModelContainer;
	public RotateObject _raceModelRotater;
	public bool _preventRotationLerp;
	public GameObject _raceModelObject;
	public PlayerRaceModel _playerRaceModel;
	public RaceModelEquipDisplay _raceModelED;
	public RenderModify _raceModelRenderMod;
	public Vector3 _headPos;

	public void Update(){
	}
#endregion
  [SyncVar]
  public bool _forceHidden;

#region Player Animation
	[Header("Player Animator")]
  	public Animator _visualAnimator;

  	[SyncVar]
	public float _movementAnimSpeedMod;

	public float _animSpeedModify;

	public bool _flattenedCharacter;
	public bool _sitMed, _sitLounge;
	public bool _rideAnim;

  /// <summary>
  /// Runs on the server. Setting the SyncVar there sends the struct to clients and fires their
  /// hooks.
  /// </summary>
  [Command]
  public void Cmd_SendNew_PlayerAppearanceStruct(PlayerAppearanceStruct _newStruct){
    _playerAppearanceStruct = _newStruct;
  }

	/// <summary>
	/// Reads templates from the built race, so it needs a model, and the index must lie within
	/// _appearanceTemplates.
	/// </summary>
	public void Apply_BodyPreset(int _presetIndex){
		_playerAppearanceStruct = _playerRaceModel._scriptablePlayerRace._appearanceTemplates[_presetIndex];
	}

	[ContextMenu("Apply_Display(Debug)")]
	public void Apply_NetworkedCharacterDisplay(){
		// Repaints the current model from the struct without rebuilding it. Dyes and hide flags
		// are copied onto the equip display first, because Apply_EquipmentVisualDisplay reads them
		// from there.
		ScriptablePlayerRace _race = _playerRaceModel._scriptablePlayerRace;
		_playerRaceModel.Init_EquipModelDisplay(0, _playerAppearanceStruct, _race);

		_raceModelED._helmDyeIndex = _playerAppearanceStruct._helmDyeIndex;
		_raceModelED._chestDyeIndex = _playerAppearanceStruct._chestDyeIndex;
		_raceModelED._legsDyeIndex = _playerAppearanceStruct._legsDyeIndex;
		_raceModelED._capeDyeIndex = _playerAppearanceStruct._capeDyeIndex;
		_raceModelED._hideHelmVisual = _playerAppearanceStruct._hideHelm;
		_raceModelED._hideCapeVisual = _playerAppearanceStruct._hideCape;
		_raceModelED._hideChestVisual = _playerAppearanceStruct._hideChest;
		_raceModelED._hideLeggingsVisual = _playerAppearanceStruct._hideLeggings;
		_raceModelED.Apply_EquipmentVisualDisplay();

		_pSound._voicePitch = _playerAppearanceStruct._voicePitch;
	}

	[Header("Effects")]
	public LerpScale _visualContainerLerpScale;
	public LerpScale _blockOrbEffect;
	public MeshRenderer _blockOrbRender;

	[ClientCallback]
	public void Handle_BlockOrbEffects(){
		// While blocking, the orb scale effect starts only when it is not locked. Releasing the
		// block clears the lock and sets the scale to zero, so the next block plays from nothing.
		if(_pCombat._isBlocking){
			if(!_blockOrbEffect._isLocked){
				_blockOrbEffect.Play_LerpScale();
			}
		}
		else{
			_blockOrbEffect._isLocked = false;
			_blockOrbEffect.gameObject.transform.localScale = new Vector3(0, 0, 0);
		}
	}

	[Header("Weapon Effects")]
	public GameObject _rightTrail, _leftTrail;
	public bool _isTrailEnabled;
	public ParticleSystem _chargeVisual;
	public GameObject _rightPalm, _leftPalm;
	public GameObject _defaultRightArrow, _defaultLeftArrow, _defaultRightCrossArrow, _defaultLeftCrossArrow;

	public void Reset_AttackTriggers(){
	}

	/// <summary>
	/// Turns off all six hand and arrow markers.
	/// </summary>
	public void Clear_WeaponMarkers(){
		_rightPalm.SetActive(false);
		_leftPalm.SetActive(false);
		_defaultRightArrow.SetActive(false);
		_defaultLeftArrow.SetActive(false);
		_defaultRightCrossArrow.SetActive(false);
		_defaultLeftCrossArrow.SetActive(false);
	}

	public void Set_WeaponEquipSide(bool _isAltSide){
	}

	/// <summary>
	/// Only the right trail object is toggled; the left trail is left as it is.
	/// </summary>
	public void Init_WeaponTrail(bool _isTrue){
		_isTrailEnabled = _isTrue;
		_rightTrail.SetActive(_isTrue);
	}

	[Space]
	public GameObject _vanity_initEffectObject;
	public GameObject _vanity_removeEffectObject;

	//PARTICLE EMISSIONS
	[ClientCallback]
	public void Handle_WaterRipplingEffect(){
		// While in water, both ripples play only above 0.3 speed. For example, a velocity of
		// magnitude 0.2 is nonzero but still switches them off. A zero velocity switches both off,
		// and outside water this method leaves them as they are.
		if(_pWater._inWater){
			if(_player._pMove._playerController.velocity != Vector3.zero){
				if(_player._pMove._playerController.velocity.magnitude > 0.3f){
					if(!_waterRippleEffect.isPlaying){
						_waterRippleEffect.gameObject.SetActive(true);
						// The argument is true here because the effect is not playing, so child
						// particle systems play as well.
						_waterRippleEffect.Play(!_waterRippleEffect.isPlaying);
					}
				}
				else{
					_waterRippleEffect.gameObject.SetActive(false);
				}
				if(_player._pMove._playerController.velocity.magnitude > 0.3f){
					if(!_waterRippleEffectFoot.isPlaying){
						_waterRippleEffectFoot.gameObject.SetActive(true);
						_waterRippleEffectFoot.Play(!_waterRippleEffectFoot.isPlaying);
					}
				}
				else{
					_waterRippleEffectFoot.gameObject.SetActive(false);
				}
			}
			else{
				_waterRippleEffect.gameObject.SetActive(false);
				_waterRippleEffectFoot.gameObject.SetActive(false);
			}
		}
	}

	[ClientCallback]
	public void Play_FootstepEffect(int _index){
		// The index must be within _footStepEffects, or the array access throws.
		_footStepEffects[_index].Play();
	}

#region Teleporting
	[Space]
	public ParticleSystem _teleportEffect;
	public ParticleSystem _blockShatterEffect;
	public ParticleSystem _hurtCloudEffect;
	public ParticleSystem _attackForceCloudEffect;
	public ParticleSystem _knockbackCloudEffect;
	public ParticleSystem _coinSellEffect;
	public ParticleSystem _deathSoulEffect;
	public ParticleSystem _parryWindowEffect;

	[Space]
	public ParticleSystem _landEffect;
	public ParticleSystem _dashEffect;
	public ParticleSystem _doubleJumpRingEffect;
	public ParticleSystem _spinJumpEffect;
	public ParticleSystem[] _footStepEffects;

	[Space]
	public ParticleSystem _waterEnterEffect;
	public ParticleSystem _waterExitEffect;
	public ParticleSystem _waterRippleEffect;
	public ParticleSystem _waterRippleEffectFoot;
	public float _wateRippleDetector;
	public float _wateRippleFootDetector;

	//ATTRIBUTE EFFECTS
	[Space]
	public ParticleSystem _attributeCircleEffect;
	public ParticleSystem[] _attributeEffects;

	/// <summary>
	/// Plays the teleport particles on every client, the owner included.
	/// </summary>
	[ClientRpc]
	public void Rpc_PlayTeleportEffect(){
		_teleportEffect.Play();
	}

	[ClientCallback]
	public void Init_TeleportEffect(){
		Rpc_PlayTeleportEffect();
	}

	//SENDING VAIUTIES OF CASTING USERS
	[Command]
	public void Cmd_VanitySparkleEffect(){
		Rpc_VanitySparkleEffect();
	}

	[ClientRpc]
	public void Rpc_VanitySparkleEffect(){
		_vanity_initEffectObject.SetActive(true);
	}
#endregion
	[ClientRpc]
	public void Rpc_PoofSmokeEffect(){
		_vanity_removeEffectObject.SetActive(true);
	}

	[Command]
	public void Cmd_PoofSmokeEffect(){
		Rpc_PoofSmokeEffect();
	}


	/// <summary>
	/// The delay is the player's latency, which is divided by 1000 and so is treated as
	/// milliseconds. For example, a latency of 120 gives 0.12 s. With IGNORE_LATENCY the delay is
	/// 0.
	/// </summary>
	public void Send_CrossFadeAnim(string _animName, float _animFadeTime, int _animLayer, LatencyCheck _latencyCheck){
		if(_latencyCheck == LatencyCheck.IGNORE_LATENCY){
			StartCoroutine(Emit_AnimTime(_animName, _animFadeTime, _animLayer, 0));
		}
		else{
			StopCoroutine(Emit_AnimTime(_animName, _animFadeTime, _animLayer, 0));
			StartCoroutine(Emit_AnimTime(_animName, _animFadeTime, _animLayer, _player._latency / 1000f));
		}
	}

	public IEnumerator Emit_AnimTime(string _animName, float _animFadeTime, int _animLayer, float _time){
		yield return new WaitForSeconds(_time);
		// Played locally first so the owner sees it at once. The Command's Rpc excludes the owner,
		// so the owner does not play it twice.
		Local_CrossFadeAnim(_animName, _animFadeTime, _animLayer);
		Cmd_CrossFadeAnim(_animName, _animFadeTime, _animLayer);
	}

	// trigger an anim locally on the local, client, server
	// (useful to show effects directly)
	public void Local_CrossFadeAnim(string _animName, float _animFadeTime, int _animLayer){
		_visualAnimator.CrossFade(_animName, _animFadeTime, _animLayer);
	}

	// trigger an anim on the server and all observers (not the owner)
	[Command]
	public void Cmd_CrossFadeAnim(string _animName, float _animFadeTime, int _animLayer){
		// send to all clients
		Rpc_CrossFadeAnim(_animName,_animFadeTime, _animLayer);
	}

	//SENDING CROSSFADE ANIM CALLS
	[ClientRpc(includeOwner = false)]
	public void Rpc_CrossFadeAnim(string _animName, float _animFadeTime, int _animLayer){
		// apply to all observers. useful for target/local target.
		_visualAnimator.CrossFade(_animName, _animFadeTime, _animLayer);
	}

	/// <summary>
	/// Unlike Rpc_CrossFadeAnim, this reaches the owner as well, and it logs the animation name
	/// each time.
	/// </summary>
	[ClientRpc]
	public void IncludeRpc_Crossfade(string _animName, float _animFadeTime, int _animLayer){
		Debug.Log("RPC? " + _animName);
		_visualAnimator.CrossFade(_animName, _animFadeTime, _animLayer);
	}

	[Command]
	public void Cmd_HideWeapon(float _time){
        Rpc_HideWeapon(_time);
    }

	[ClientRpc]
	public void Rpc_HideWeapon(float _time){
		// Each client hides its own right-hand weapon renderer for _time seconds.
		StartCoroutine(Hide_WeaponRender(_raceModelED._rightHandWeaponRender, _time));
	}

	/// <summary>
	/// If calls overlap, the earlier coroutine re-enables the renderer when it ends, even while a
	/// later one is still running.
	/// </summary>
	public IEnumerator Hide_WeaponRender(MeshRenderer _weaponRender, float _time){
		_weaponRender.enabled = false;
		yield return new WaitForSeconds(_time);
		_weaponRender.enabled = true;
	}

	/// <summary>
	/// Sends the crossfade only to the server and other clients, with a fixed 0.1 fade. The local
	/// animator is not touched.
	/// </summary>
	public void Iterate_AnimationCallback(string _animName, int _animLayer){
		Cmd_CrossFadeAnim(_animName, 0.1f, _animLayer);
	}

	public void Flatten_Character(float _flattenTime){
		StartCoroutine(Init_FlattenEffect(_flattenTime));
	}

	/// <summary>
	/// The flag stays true for _time seconds. If calls overlap, whichever coroutine finishes first
	/// clears it.
	/// </summary>
	public IEnumerator Init_FlattenEffect(float _time){
		_flattenedCharacter = true;
		yield return new WaitForSeconds(_time);
		_flattenedCharacter = false;
	}
	//  Ladder
	[Command]
	public void Cmd_ChangeClimbAnimationSpeed(float _value){
		Rpc_SetPlaybackSpeed(_value);
	}

	[ClientRpc]
	public void Rpc_SetPlaybackSpeed(float _value){
		_visualAnimator.SetFloat("PlaybackSpeed", _value);
	}


	[ClientCallback]
	public void Iterate_AnimationCondition(){
		// The synced server value and the local modifier add together. For example, 1 + 0.25 gives
		// a playback speed of 1.25.
		_visualAnimator.SetFloat("PlaybackSpeed", _movementAnimSpeedMod + _animSpeedModify);
	}

	[Command]
	public void Cmd_AltMovementAnimBool(bool _isTrue){ // this is for character such as ninjas and archers for alt run anims
		Rpc_AltMovementBool(_isTrue);
	}

	[ClientRpc]
	public void Rpc_AltMovementBool(bool _isTrue){
		foreach(var _obj in _raceModelED._backWeaponRenders){
			_obj.gameObject.SetActive(_isTrue);
		}

		foreach(Transform _obj in _raceModelED._leftHandWeaponRenderContainer){
			_obj.gameObject.SetActive(!_isTrue);
		}

		foreach(Transform _obj in _raceModelED._rightHandWeaponRenderContainer){
			_obj.gameObject.SetActive(!_isTrue);
		}
	}
#endregion
	public bool _isCulledDisplay;

	public void Handle_PeerCullDisplay(){
	}

	[Command]
	public void Cmd_HideArmorRender(int _value, bool _isTrue){
		Rpc_HideArmorRender(_value, _isTrue);
	}
		
	[ClientRpc]
	public void Rpc_HideArmorRender(int _value, bool _isTrue){
		switch((HideRenderType)_value){
			case HideRenderType.HELM: _raceModelED._hideHelmVisual = _isTrue; break;
			case HideRenderType.CAPE: _raceModelED._hideCapeVisual = _isTrue; break;
			case HideRenderType.CHEST: _raceModelED._hideChestVisual = _isTrue; break;
			case HideRenderType.LEGGINGS: _raceModelED._hideLeggingsVisual = _isTrue; break;
		}
		_raceModelED.Apply_EquipmentVisualDisplay();
	}

	/// <summary>
	/// Does nothing until a model is built. The armor body takes _isTrue. The helm and cape take
	/// the opposite of _isTrue unless their hide flag is set, in which case they stay off.
	/// </summary>
	public void RenderPlayerModel(bool _isTrue){
		if(_raceModelED == null)
			return;

			_raceModelED._armorBodyMesh.gameObject.SetActive(_isTrue);

			if(_raceModelED._helmMesh != null){
				if(!_raceModelED._hideHelmVisual){
					_raceModelED._helmMesh.gameObject.SetActive(!_isTrue);
				}
				else{
					if(_raceModelED._hideHelmVisual){
						_raceModelED._helmMesh.gameObject.SetActive(false);
					}
					else{
						_raceModelED._helmMesh.gameObject.SetActive(true);
					}
				}
			}

			if(_raceModelED._capeMeshRender != null){
				if(!_raceModelED._hideCapeVisual){
					_raceModelED._capeMeshRender.gameObject.SetActive(!_isTrue);
				}
				else{
					if(_raceModelED._hideCapeVisual){
						_raceModelED._capeMeshRender.gameObject.SetActive(false);
					}
					else{
						_raceModelED._capeMeshRender.gameObject.SetActive(true);
					}
				}
			}
	}

	public void FaceTarget_Horizontal(Vector3 _direction){
		// Y is zeroed so the player only turns about the vertical axis. A direction straight up or
		// down flattens to zero, and then the rotation is kept, since a zero vector has no look
		// rotation.
		_direction.y = 0f;
		if(_direction != Vector3.zero)
			transform.rotation = Quaternion.LookRotation(_direction);
	}

	public void Emit_RenderDisplay(bool _isTrue){
		// Hides or shows the container, which takes the whole race model with it.
		_raceModelContainer.gameObject.SetActive(_isTrue);
  }

	//SPINNING
	[Command]
	public void Cmd_ResetSpinPlayerModel(){
		Rpc_ResetSpinPlayerModel();
	}

  [ClientRpc]
  public void Rpc_RandomSpinPlayerModel(float _value){
    // The spin is applied about the Y axis only.
    _raceModelRotater.Init_RandomSpinRotation(new Vector3(0, _value, 0), 5f);
  }

	[ClientRpc]
	public void Rpc_ResetSpinPlayerModel(){
    _raceModelRotater.Reset_RotationYAxis();
	}
  
	public void Local_ResetSpinPlayerModel(){
    _raceModelRotater.Reset_RotationYAxis();
	}

	public void HardReset_RotationLerpInit(float _time){
    StopCoroutine(HardReset_RotationLerp(_time));
    StartCoroutine(HardReset_RotationLerp(_time));
  }

  [ClientRpc]
  public void Rpc_PreventRotationLerp(float _time){
    StopCoroutine(PreventRotationLerp_Reset(_time));
    StartCoroutine(PreventRotationLerp_Reset(_time));
  }

  public void Prevent_RotationLerp(float _time){
    StopCoroutine(PreventRotationLerp_Reset(_time));
    StartCoroutine(PreventRotationLerp_Reset(_time));
  }

  /// <summary>
  /// Both coroutines hold _preventRotationLerp true for _time seconds. If calls overlap, the first
  /// one to finish clears the flag.
  /// </summary>
  public IEnumerator HardReset_RotationLerp(float _time){
    _preventRotationLerp = true;
    yield return new WaitForSeconds(_time);
    _preventRotationLerp = false;
  }

  public IEnumerator PreventRotationLerp_Reset(float _time){
    _preventRotationLerp = true;
    yield return new WaitForSeconds(_time);
    _preventRotationLerp = false;
  }

  /// <summary>
  /// Dispatches on the equipment's type. Weapons are displayed only for the "RH" key, and a null or
  /// unmatched type shows nothing.
  /// </summary>
  public void Init_EquipVisualization(string _key, ItemData _itemData, ScriptableEquipment _scriptEquip){
    if (_scriptEquip is ScriptableArmor)
      _raceModelED.Apply_ArmorDisplay((ScriptableArmor)_scriptEquip);
    else if (_scriptEquip is ScriptableShield)
      _raceModelED.Apply_ShieldDisplay((ScriptableShield)_scriptEquip, _itemData._modifierTag);
    else if (_scriptEquip is ScriptableWeapon && _key == "RH")
      _raceModelED.Apply_WeaponDisplay((ScriptableWeapon)_scriptEquip, _itemData._modifierTag);
  }

  public void Clear_EquipsBasedOnItemSlot(ItemData _itemData){
    // The item is looked up by name. A lookup that is not equipment gives null and removes
    // nothing, and alt weapons are not removed here.
    ScriptableEquipment _scriptEquip = GameManager._current.LocateItem(_itemData._itemName) as ScriptableEquipment;
    if (_scriptEquip is ScriptableArmor)
      _raceModelED.Remove_ArmorDisplay((ScriptableArmor)_scriptEquip);
    else if (_scriptEquip is ScriptableShield)
      _raceModelED.Remove_ShieldDisplay();
    else if (_scriptEquip is ScriptableWeapon && !_itemData._isAltWeapon)
      _raceModelED.Remove_WeaponDisplay();
  }
}
