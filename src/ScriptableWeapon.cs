using UnityEngine;

// WEAPON SCRIPTABLES CONTAIN WEAPON NAMES, WEP_ATTACK ANIM VARIATIONS, AND COMBAT ATTACK STATES!
	// THERE SHOULD BE NO VISUAL PARAM CHANGES OTHER THEN WEAPON DISPLAY PREFAB !
	
[CreateAssetMenu(fileName = "weapon_", menuName = "ScriptableObjects/Item/Equipment/Weapon", order = 4)]
public class ScriptableWeapon : ScriptableEquipment
{
    public enum BlockEquipType : byte
    {
        NONE,
        BLOCK
    }

    public enum AttackAnimationType : byte
    {
        MELEE,
        RANGED
    }

    [Header("Weapon Parameters")]
    public int _weaponDamage;
	public int _damageBonus;
    public int _maxFloorDamageCap;
    public int _maxCeilingDamageCap;

	[Space]
	public Vector2Int _readonlyDamageRange; // [VALIDATION PROPS]

    // WEAPON TYPE
    [Space]
    public ScriptableWeaponType weaponType;
    public bool _useAltWeaponType;
    public BlockEquipType _blockEquipType;
    public AttackAnimationType _anim_attackType;
    public WeaponPoseSet _posingSet;

    // COMBAT ELEMENT TYPES
    public ScriptableCombatElement _combatElement;
    public ScriptableWeaponProjectileSet _weaponProjectileSet;
    public ConditionSlot _weaponConditionSlot;

	[Header("Weapon Visuals")]
    // WEAPON DISPLAY MESHS AND TEXTURES
    public Mesh weaponMesh;
    public Texture weaponTexture;
    public ColorAdjustShader_Profile _textureColorAdjust;
    public Color[] trailColors;

	[Header("Weapon Audio")]
    // WEAPON INDEX STEALED FROM GLOBAL ITEM MANAGER
	public int _weaponTakeOutSfxIndex;
	public AudioClip _setWeaponTakeOutSfx;
	[Space]
	public int _weaponSwingSfxIndex;
	public AudioClip _setWeaponSwingSfx;

    public override void OnValidate()
    {
        base.OnValidate();

        // SET READONLYs
        _readonlyDamageRange = new Vector2Int(_weaponDamage, _damageBonus);

        SetWeaponSfxIndex();

		void SetWeaponSfxIndex()
		{

		}
    }
}
