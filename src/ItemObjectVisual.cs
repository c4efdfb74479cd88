/*
 * Builds how a dropped item looks on the ground, from its item asset and the item data that
 * Net_ItemObject syncs. Init_ItemVisual runs Apply_ItemObjectVisual, which first hides every
 * display part through Disable_AllVisuals. It then picks a rarity colour, particles and spawn
 * sounds, shows a gear mesh or a currency piece, and recolours the gear material. A flash
 * coroutine keeps the main visual object hidden for a quarter second before showing it, and Update
 * starts it again whenever _flashVisual is set. Every frame the name label is rebuilt from the
 * synced data, so quantity or coin changes from the server show up without another call.
 */
using System.Collections;
using System.Collections.Generic;
using Mirror;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public partial class ItemObjectVisual : MonoBehaviour
{
    // MATERIAL ID's:
    public static readonly int _HUE = Shader.PropertyToID("_HUE");
    /// <summary>
    /// These property IDs, with _HUE above, are looked up once for the class, so
    /// Apply_ColorAdjustShader writes through ints instead of looking up names on each call.
    /// </summary>
    public static readonly int _SATURATION = Shader.PropertyToID("_SATURATION");
    public static readonly int _BRIGHTNESS = Shader.PropertyToID("_BRIGHTNESS");
    public static readonly int _CONTRAST = Shader.PropertyToID("_CONTRAST");
	public static readonly int _TINT = Shader.PropertyToID("_TINT");

	// SCRIPT REF:
	public ItemObject _itemObject;

    [Header("Item Object Nametag")]
	public Text _itemNameText;
    [SerializeField] public NameTagElement _nameTagElement;

    [Header("Item Object Visual")]
    public GameObject _visualRootObject;
	public GameObject _itemVisualObject;
    public ParticleSystem _itemObjectParticle;
    /// <summary>
    /// Filled in Apply_ItemObjectVisual from the game's rarity colour table, at an index equal to
    /// the rarity value.
    /// </summary>
    public Color _setItemRarityColor;
    public bool _followPlayerOnPickup;
    /// <summary>
    /// Setting this to true makes the next Update start the flash coroutine, which clears it again
    /// on its first step.
    /// </summary>
    public bool _flashVisual;
    /// <summary>
    /// True only during the flash's quarter-second wait.
    /// </summary>
    public bool _isFlashing;

    [Header("Sprite Icon Visual")]
    [SerializeField] public GameObject _spriteVisualContainer;
    [SerializeField] public SpriteRenderer _itemVisualSpriteRend;
    [SerializeField] public SpriteRenderer _itemVisualErrorSpriteRend;
    public GameObject _itemVisualMeshObject;
    [SerializeField] public float _pickupFadeSpeed;

    [Header("Equip Display Visual")]
    [SerializeField] public GameObject _equipMeshVisualContainer;
    [SerializeField] public GameObject _helmEquipMeshContainer;
    [SerializeField] public MeshRenderer _shieldMeshObject;
    [SerializeField] public SkinnedMeshRenderer _capeMeshObject;
    [SerializeField] public MeshRenderer _chestPieceMeshObject;
    [SerializeField] public MeshRenderer _armsMeshObject;
    [SerializeField] public MeshRenderer _robeSkirtObject;
    [SerializeField] public MeshRenderer _baseLeggingsMeshObject;
    [SerializeField] public MeshRenderer _lowerLeggingsMeshObject;
    // RARITY PARTICLES:
    [SerializeField] public ParticleSystem _rareParticleEffect;
    [SerializeField] public ParticleSystem _exoticParticleEffect;
    [SerializeField] public ParticleSystem _legendaryParticleEffect;

    [Space]
    [SerializeField] public MeshRenderer _weaponMeshObject;
    [SerializeField] public MeshRenderer _doubleWeaponMeshObject;

    [Header("Currency Display Visual")]
    [SerializeField] public GameObject _currencyMeshVisualContainer;
    [SerializeField] public GameObject[] _currencyMeshes;

    [Header("Audio")]
	[SerializeField] public AudioSource _spawnSound_00;
	[SerializeField] public AudioSource _spawnSound_01;
	[SerializeField] public AudioSource _aSrc_rareSpawn;
    /// <summary>
    /// Holds the spawn sources picked by rarity: rarity 1 keeps only the rare source, rarities 2 to
    /// 4 add both spawn sounds, and rarity 0 leaves the array as it was.
    /// </summary>
    public AudioSource[] _aSrcCache;

	public void Awake() 
	{

	}
	public void OnEnable()
	{
		
	}
    /// <summary>
    /// The display is built before the flash starts, so the flash reveals a visual that is already
    /// set.
    /// </summary>
    public void Init_ItemVisual()
    {
		// ON SPAWN ANIMATIONS
		if(AtlyssNetworkManager._current._soloMode)
        Init_ItemDropSfx();

		Apply_ItemObjectVisual();
		StartCoroutine(Init_FlashObject());
    }

	public void Init_ItemDropSfx()
	{

	}

    public void Update()
    {
        // StartCoroutine runs the coroutine up to its first yield at once, and that first step
        // clears _flashVisual, so one request starts one flash.
        if(_flashVisual)
        StartCoroutine(Init_FlashObject());

        // HANDLES THE ITEM OBJECT FOLLOWING THE PLAYER
        // AFTER ITS BEEN PICKED UP...
        Handle_ItemPickupVisual();
    }
    // SPAWN FLASH ANIMATION:
    public IEnumerator Init_FlashObject()
    {
        _flashVisual = false;
        _isFlashing = true;
        // PLAY AUDIO:
        if(AtlyssNetworkManager._current._soloMode)
        Handle_ItemObjAudio();
        // SLIGHT DELAY...
        yield return new WaitForSeconds(0.25f);
        // Apply_ItemObjectVisual turned this object off through Disable_AllVisuals, so it stays
        // hidden until the wait ends.
        _itemVisualObject.SetActive(true);
        _isFlashing = false;
    }

	[ClientCallback]
	public void Handle_ItemObjAudio()
	{
	}

    // SETS VISUAL EFFECT SETTINGS
    public void Apply_ItemObjectVisual()
    {
        // The synced item data sits on Net_ItemObject on the same object, and the name label reads
        // it.
        var _NetItemObj = GetComponent<Net_ItemObject>();

		// RESET VISUAL...
		Disable_AllVisuals();

		// SET RARITY COLOR PARAM
		switch((int)_itemObject._foundItem._itemRarity)
		{
			// Rarity values 0 to 4 index the colour table directly. Rarity 1 plays the rare source
			// at about double pitch (1.95 to 2.05) and 0.45 volume, and rarity 2 plays it at about
			// normal pitch and full volume.
			case 0:
				_setItemRarityColor = GameManager._current._statLogics._itemRarityColors[0];
			break;
			case 1:
                _setItemRarityColor = GameManager._current._statLogics._itemRarityColors[1]; 
		        _aSrc_rareSpawn.pitch = Random.Range(1.95f, 2.05f);
                _aSrc_rareSpawn.volume = 0.45f;
                _aSrcCache = new AudioSource[] { _aSrc_rareSpawn };
			break;
			case 2:         
                _setItemRarityColor = GameManager._current._statLogics._itemRarityColors[2]; 
				_rareParticleEffect.gameObject.SetActive(true);
		        _aSrc_rareSpawn.pitch = Random.Range(0.95f, 1.05f);
                _aSrc_rareSpawn.volume = 1.0f;
                _aSrcCache = new AudioSource[] { _aSrc_rareSpawn, _spawnSound_00, _spawnSound_01 };
			break;
			// Rarities 3 and 4 don't set the rare source's pitch or volume, so it keeps whatever
			// values were last written to it.
			case 3:
                _setItemRarityColor = GameManager._current._statLogics._itemRarityColors[3]; 
				_rareParticleEffect.gameObject.SetActive(true);
				_exoticParticleEffect.gameObject.SetActive(true);
                _aSrcCache = new AudioSource[] { _aSrc_rareSpawn, _spawnSound_00, _spawnSound_01 };
			break;
			case 4:
                _setItemRarityColor = GameManager._current._statLogics._itemRarityColors[4];
				_rareParticleEffect.gameObject.SetActive(true);
				_legendaryParticleEffect.gameObject.SetActive(true);
                _aSrcCache = new AudioSource[] { _aSrc_rareSpawn, _spawnSound_00, _spawnSound_01 };
			break;
		}
		
		// APPLY RARITY COLOR
		if(_itemObject._foundItem._itemType == ItemType.GEAR || _itemObject._foundItem._itemType == ItemType.CONSUMABLE)
		{
			// Gear and consumables both get the name label and the visual root. The five cases
			// differ only in the colour index, and any other rarity value logs a message and
			// leaves the root hidden.
			switch((int)_itemObject._foundItem._itemRarity)
			{
				case 0: 
                    Handle_ScriptableName(_NetItemObj._syncItemData);
		            _visualRootObject.SetActive(true); 
					_itemNameText.color = GameManager._current._statLogics._itemRarityColors[0];
				break;
				case 1: 	
                    Handle_ScriptableName(_NetItemObj._syncItemData);
					_visualRootObject.SetActive(true); 
					_itemNameText.color = GameManager._current._statLogics._itemRarityColors[1];
				break;
				case 2: 
                    Handle_ScriptableName(_NetItemObj._syncItemData);
					_visualRootObject.SetActive(true);
					_itemNameText.color = GameManager._current._statLogics._itemRarityColors[2];
				break;
				case 3: 
                    Handle_ScriptableName(_NetItemObj._syncItemData);
					_visualRootObject.SetActive(true);
					_itemNameText.color = GameManager._current._statLogics._itemRarityColors[3];
				break;
				case 4: 
                    Handle_ScriptableName(_NetItemObj._syncItemData);
					_visualRootObject.SetActive(true);
					_itemNameText.color = GameManager._current._statLogics._itemRarityColors[4];
				break;
				default:
					Debug.Log($"{this} No Rarity Assigned To {_itemObject._foundItem._itemName}");
				break;
			}
		}

		// TABLETOP ASSIGNMENTS...
		if(_itemObject._foundItem._itemType == ItemType.TRADE)
		{
			_visualRootObject.SetActive(false);
			_spriteVisualContainer.SetActive(false);

			// The tabletop piece is a child of the currency container, chosen by Get_ItemSubtype.
			// A ScriptableTradeItem matches none of that method's type tests, so it gets child 0.
			var _tableTopMesh = _currencyMeshVisualContainer.transform.GetChild(Get_ItemSubtype(_itemObject._foundItem)).gameObject;
			_tableTopMesh.SetActive(true);
		}

		// APPLY MESH AND SPRITE...
		if(_itemObject._foundItem._itemType == ItemType.GEAR)
		{
			// The subtype picks which mesh to show and whose ParticleSystem becomes
			// _itemObjectParticle. That component's Renderer supplies the material textured below,
			// so each mesh object needs both components.
			switch(Get_ItemSubtype(_itemObject._foundItem))
			{
				case 0: 
	                _itemObjectParticle = _helmEquipMeshContainer.GetComponent<ParticleSystem>();
					_helmEquipMeshContainer.SetActive(true); 
				break;
				case 1: 
	                _itemObjectParticle = _shieldMeshObject.GetComponent<ParticleSystem>();
					_shieldMeshObject.gameObject.SetActive(true); 
				break;
				case 2: 
	                // Disable_AllVisuals has no cape entry, so a cape shown here is hidden on the
	                // next reset only through _itemObjectParticle.
	                _itemObjectParticle = _capeMeshObject.GetComponent<ParticleSystem>();
					_capeMeshObject.gameObject.SetActive(true); 
				break;
				case 3: 
	                _itemObjectParticle = _chestPieceMeshObject.GetComponent<ParticleSystem>();
					_chestPieceMeshObject.gameObject.SetActive(true); 
				break;
				case 4:	
	                _itemObjectParticle = _armsMeshObject.GetComponent<ParticleSystem>();
					_armsMeshObject.gameObject.SetActive(true); 
				break;
				case 5:	
	                _itemObjectParticle = _robeSkirtObject.GetComponent<ParticleSystem>();
					_robeSkirtObject.gameObject.SetActive(true); 
				break;
				case 6: 
	                _itemObjectParticle = _baseLeggingsMeshObject.GetComponent<ParticleSystem>();	
					_baseLeggingsMeshObject.gameObject.SetActive(true); 
				break;
				case 7:	
	                _itemObjectParticle = _lowerLeggingsMeshObject.GetComponent<ParticleSystem>();
					_lowerLeggingsMeshObject.gameObject.SetActive(true); 
				break;
				case 8: 
	                // The particle, and so the material textured below, comes from the single
	                // weapon mesh even when the two-handed mesh is the one shown.
	                _itemObjectParticle = _weaponMeshObject.GetComponent<ParticleSystem>();	
	                // Subtype 8 comes only from a ScriptableWeapon, so this cast holds.
	                ScriptableWeapon _scriptableWeapon = (ScriptableWeapon)_itemObject._foundItem;
	                if(_scriptableWeapon == null)
					Debug.Log($"{this} Couldnt Find The Weapon Component...");

					// IF TWO HANDED:
					if(_scriptableWeapon.weaponType._isTwoHanded)
					{
						_doubleWeaponMeshObject.gameObject.SetActive(true);
					}
					else
					{
						_weaponMeshObject.gameObject.SetActive(true); 
					}
				break;
				default:
					Debug.Log($"{this} UNKNOWN Equip Object Type...");
				break;
			}

			// TEXTURE SCRIPTABLE EQUIPMENT
			Material _vismat = _itemObjectParticle.GetComponent<Renderer>().material;
			
			// APPLY ARMOR COLOR
			if(_itemObject._foundItem is ScriptableArmor _armor && _armor._armorTexture != null)
			{
				// Renderer.material gives this renderer its own copy of the material, so texturing
				// one drop leaves other objects that share the asset untouched. Only
				// ScriptableArmor with a texture is changed here; shields and weapons keep the
				// mesh's material.
				_vismat.SetTexture("_MainTex", _armor._armorTexture);
			}

			// The colour adjustment is skipped as well when the armour has no texture.
			if(_itemObject._foundItem is ScriptableArmor _armorParams && _armorParams._armorTexture != null)
			Apply_ColorAdjustShader(_vismat, _armorParams._colorAdjustParams);

		}
		// SET DEFAULT POSITION FOR ITEM TEXT:
		_nameTagElement.transform.position = this.transform.position;

		// The name tag is first placed at the object's own position, and every drop is turned to
		// the same fixed yaw of 35 degrees.
		this.transform.rotation = Quaternion.Euler(0f, 35f, 0f);

		// Writes the profile's hue, saturation, brightness and contrast, and sets the tint back to
		// white so no earlier tint stays.
		void Apply_ColorAdjustShader(Material _mat, ColorAdjustShader_Profile _colorAdjustProfile)
	   	{
		    _mat.SetFloat(_HUE, _colorAdjustProfile._hue);
		    _mat.SetFloat(_SATURATION, _colorAdjustProfile._saturation);
			_mat.SetFloat(_BRIGHTNESS, _colorAdjustProfile._brightness);
			_mat.SetFloat(_CONTRAST, _colorAdjustProfile._contrast);
			_mat.SetColor(_TINT, Color.white);
		}
    }

	/// <summary>
	/// Maps an item asset to the display index used above: shield 1, cape 2, chestpiece 3, leggings
	/// 6, weapon 8. Anything else, helms and rings included, gives 0, the helm container.
	/// </summary>
	public int Get_ItemSubtype(ScriptableItem _scriptItem)
	{
		if (_scriptItem is ScriptableShield) return 1;
		if (_scriptItem is ScriptableCape) return 2;
		if (_scriptItem is ScriptableChestpiece) return 3;
		if (_scriptItem is ScriptableLeggings) return 6;
		if (_scriptItem is ScriptableWeapon) return 8;
		return 0;
	}

	public void Handle_ScriptableName(ItemData _itemData)
	{
		// A positive coin amount replaces the whole label; for example, 25 gives "25 " followed by
		// the game's currency name.
		if (_itemObject._currencyDropAmount > 0)
		{
			_itemNameText.text = _itemObject._currencyDropAmount + " " + GameManager._current._statLogics._currencyName;
			return;
		}
		// Otherwise the label is an optional modifier tag, then the name, then a count only when
		// above one. Tag "Keen", name "Blade" and quantity 3 give "Keen Blade x3"; quantity 1 with
		// no tag gives just "Blade".
		_itemNameText.text = (string.IsNullOrEmpty(_itemData._modifierTag) ? "" : _itemData._modifierTag + " ") + _itemData._itemName + (_itemData._quantity > 1 ? " x" + _itemData._quantity : "");
	}

	/// <summary>
	/// Called from every Update, so the label follows synced changes; it looks up Net_ItemObject
	/// again each frame.
	/// </summary>
	public void Handle_ItemPickupVisual()
	{
        var _NetItemObj = GetComponent<Net_ItemObject>();

		// SET SCRIPTABLE NAME (ASK THE SERVER IF WE DONT HAVE IT LOCALLY...)
        Handle_ScriptableName(_NetItemObj._syncItemData);
	}

	public void Apply_EquipmentDisplayParams()
	{

	}

	/// <summary>
	/// Hides every display part so that Apply_ItemObjectVisual starts from nothing. Each reference
	/// is null-checked, so a prefab that lacks a part still resets.
	/// </summary>
	public void Disable_AllVisuals()
	{
		if (_visualRootObject != null)
		{
			_visualRootObject.SetActive(false);
		}

		if (_itemVisualObject != null)
		{
			_itemVisualObject.SetActive(false);
		}

		// This is the mesh chosen the last time, so turning it off also hides whichever piece was
		// shown before, the cape included.
		if (_itemObjectParticle != null)
		{
			_itemObjectParticle.gameObject.SetActive(false);
		}

		if (_spriteVisualContainer != null)
		{
			_spriteVisualContainer.SetActive(false);
		}

		if (_weaponMeshObject != null)
		{
			_weaponMeshObject.gameObject.SetActive(false);
		}

		if (_doubleWeaponMeshObject != null)
		{
			_doubleWeaponMeshObject.gameObject.SetActive(false);
		}

		if (_helmEquipMeshContainer != null)
		{
			_helmEquipMeshContainer.SetActive(false);
		}

		if (_shieldMeshObject != null)
		{
			_shieldMeshObject.gameObject.SetActive(false);
		}

		if (_chestPieceMeshObject != null)
		{
			_chestPieceMeshObject.gameObject.SetActive(false);
		}

		if (_armsMeshObject != null)
		{
			_armsMeshObject.gameObject.SetActive(false);
		}

		if (_robeSkirtObject != null)
		{
			_robeSkirtObject.gameObject.SetActive(false);
		}

		if (_baseLeggingsMeshObject != null)
		{
			_baseLeggingsMeshObject.gameObject.SetActive(false);
		}

		if (_lowerLeggingsMeshObject != null)
		{
			_lowerLeggingsMeshObject.gameObject.SetActive(false);
		}

		if (_rareParticleEffect != null)
		{
			_rareParticleEffect.gameObject.SetActive(false);
		}

		if (_exoticParticleEffect != null)
		{
			_exoticParticleEffect.gameObject.SetActive(false);
		}

		if (_legendaryParticleEffect != null)
		{
			_legendaryParticleEffect.gameObject.SetActive(false);
		}

		if (_currencyMeshes != null)
		{
			for (int _i = 0; _i < _currencyMeshes.Length; ++_i)
			{
				_currencyMeshes[_i].SetActive(false);
			}
		}
	}

}
