/*
 * Each frame, casts a ray from the main camera through the cursor and keeps the last hit on the
 * level ground or environment layer in worldPosition. While skill indicator parameters are
 * assigned in _IP, it also drives the preview object _displayObj. That covers its visibility (by
 * range and castability), its scale (by whether a cast is running) and its position and rotation
 * (by cast type and confirm state). A confirmed mouse cast of a TARGETED skill sends the preview's
 * transform to the server as the cast area. Out of range, the preview is hidden, and a left click
 * interrupts a running cast.
 */
using System;
using UnityEngine;

public class MouseWorldPosition : MonoBehaviour
{
    /// <summary>
    /// Backing field for _current; Awake stores this component here, so with several instances the
    /// one that woke last is returned.
    /// </summary>
    public static MouseWorldPosition _instance;

    [Header("Indicator Mouse World Positioner")]
    [SerializeField] private Transform _displayObj; // <-- Object to preview the skill.
    [SerializeField] private Renderer _objRend; // <-- Used to check whether the preview obj is in view.
    [HideInInspector] public SkillIndicator_Parameters _IP; // <-- Referenced skillIndicator parameters.
    /// <summary>
    /// Set from outside this class; when true the indicator is placed and may fire, when false it
    /// trails the mouse.
    /// </summary>
    [HideInInspector] public bool _isConfirm; // <-- True when player uses confirm skill.
    [HideInInspector] public float _distanceFromPlayer; // <-- Debug Vis. ()
    [HideInInspector] public RaycastHit hitData; // <-- Debug (reflector);
    [HideInInspector] public Ray ray; // <-- Debug (reflector);
    [HideInInspector] public Vector3 worldPosition; // <-- Debug (reflector);
    [HideInInspector] public Vector3 _normal; // <-- Debug (reflector);
    
    public static MouseWorldPosition _current
    { 
        get
        {
            return _instance;
        }

        set
        {
            _instance = value;
        }
    }
    
    public void Awake() 
    {
        _current = GetComponent<MouseWorldPosition>();
    }

    public void Update() 
    {
        // Player Entity Init.
        var getPlayerEntity = NetActions.LocalPlayer();
        var getAbilityEvents = getPlayerEntity._pCasting;

        // The ray and hit fields are public only so they can be inspected; they are overwritten
        // every frame.
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // The mask is the bitwise OR of the terrain and stair masks. A miss, or a hit whose object
        // layer is neither the level ground nor the environment layer, leaves worldPosition and
        // _normal at their last values.
        if (_IP != null && Physics.Raycast(ray, out hitData, Mathf.Infinity, _IP._terrLayer | _IP._stairLayer)) 
        {
            int rayLayer = hitData.collider.gameObject.layer;

            if (rayLayer == GameManager._current._levelGroundLayer || rayLayer == GameManager._current._environmentLayer)
            {
                worldPosition = hitData.point;
                _normal = hitData.normal;
            }
        }

        if (_IP != null)
        {
            // Range is measured from where the preview sits now, not from the raw mouse point, so
            // a placement moved toward the player can count as in range.
            bool withinRange = Vector3.Distance(_displayObj.transform.position, getPlayerEntity.transform.position) <= _IP._skillIndicator._maxRange;
            var getCanCast = CombatHelper.Check_CanActivateAbility(getPlayerEntity, _IP._skillIndicator, _IP._iType, CombatHelper._isOnCooldown);

            if (withinRange && getCanCast)
            {
                if (!_displayObj.gameObject.activeInHierarchy)
                    _displayObj.gameObject.SetActive(true);

                // While a cast runs the preview shows the full _maxRadius, otherwise the indicator
                // scale; z is zero so the flat preview has no depth.
                if (getAbilityEvents._isCasting)
                    _displayObj.localScale = new Vector3(_IP._skillIndicator._maxRadius, _IP._skillIndicator._maxRadius, 0f);
                else if (!getAbilityEvents._isCasting)
                    _displayObj.localScale = new Vector3(_IP._skillIndicator._indic_RadiusScale, _IP._skillIndicator._indic_RadiusScale, 0f);

                // If NOT above AimableSkill that REQUIRE direction (like line shots)
                if (_IP._skillIndicator._vPredictor != SkillIndicatorObject.AbilityVectorPredictor.DIRECTION_ARROW)
                {

                    // Mouse Drag Up and Confirm
                    if (_isConfirm)
                    {
                        // If _castType uses the mouse, then...
                        if (_IP._IC._castType == AbilityInputContext.CastType.MOUSE)
                        {
                            if (_objRend != null)
                            {
                                // With a renderer, the preview snaps to the mouse only on the
                                // frame it is visible while casting and not yet marked in view; it
                                // then stays put, and the mark clears only once the renderer is
                                // off screen and casting has ended.
                                if (_objRend.isVisible && !_IP._isOBJInView && getAbilityEvents._isCasting)
                                {
                                    _displayObj.position = worldPosition; // Update position to mousePosition.
                                    // With _hasRotations the preview is tipped 90 degrees on X to
                                    // lie on the ground, otherwise it keeps identity rotation.
                                    _displayObj.rotation = _IP._skillIndicator._hasRotations ? Quaternion.Euler(new Vector3(90, 0, 0)) : Quaternion.Euler(new Vector3(0, 0, 0));

                                    _IP._isOBJInView = true;
                                }
                                else if (!_objRend.isVisible && _IP._isOBJInView && !getAbilityEvents._isCasting)
                                {
                                    _IP._isOBJInView = false;
                                }
                            }
                            else if (_objRend == null)
                            {
                                // Without a renderer there is no visibility test, so the preview
                                // follows the mouse on every casting frame and counts as in view
                                // for as long as casting lasts.
                                if (getAbilityEvents._isCasting)
                                {
                                    _displayObj.position = worldPosition; // Update position to mousePosition.
                                    _displayObj.rotation = _IP._skillIndicator._hasRotations ? Quaternion.Euler(new Vector3(90, 0, 0)) : Quaternion.Euler(new Vector3(0, 0, 0));

                                    _IP._isOBJInView = true;
                                }    
                                else if (!getAbilityEvents._isCasting)
                                {
                                    _IP._isOBJInView = false;
                                }
                            }

                            // Execute networked Targeted/Confirm skill.
                            if (_IP._skillIndicator._vPredictor == SkillIndicatorObject.AbilityVectorPredictor.TARGETED && _IP._isOBJInView && CombatHelper.Check_CanCastAbility(getPlayerEntity, _IP._skillIndicator, _IP._iType, _IP._abilityName, CombatHelper._isOnCooldown))
                            {
                                getPlayerEntity._pCasting.CmdInteract_NetworkedTargetAbility(_IP._skillIndicator, _IP._iType, _IP._abilityName, _displayObj.position, _displayObj.localScale,_displayObj.rotation);
                            }
                        }
                    }

                    // Mouse is held down (in the air)
                    else if (!_isConfirm)
                    {
                        // Before confirmation the position comes from CombatHelper.AbilityRange
                        // given the player position and mouse point, and the in-view mark is reset
                        // so the next confirm places the preview again.
                        _displayObj.position = CombatHelper.AbilityRange(_IP._skillIndicator, _IP._playerPos, worldPosition);
                        _displayObj.rotation = _IP._skillIndicator._hasRotations ? Quaternion.Euler(90, 0, 0) : Quaternion.Euler(0, 0, 0);
                        _IP._isOBJInView = false;
                    }
                }

                // If UP_DIR_KEY, then...
                else if (_IP._skillIndicator._vPredictor == SkillIndicatorObject.AbilityVectorPredictor.DIRECTION_ARROW)
                {
                    // Direction arrows only move here for HELD_KEY casts, pinned to the player
                    // position; other cast types leave the arrow where it was.
                    if (_IP._IC._castType == AbilityInputContext.CastType.HELD_KEY)
                    {
                        _displayObj.position = _IP._playerPos;
                        _displayObj.rotation = _IP._skillIndicator._hasRotations ? Quaternion.Euler(90, 0, 0) : Quaternion.Euler(0, 0, 0);
                    }
                }
            }
            else if (!withinRange || !getCanCast && _displayObj.gameObject.activeInHierarchy)
            {
                _displayObj.position = CombatHelper.AbilityRange(_IP._skillIndicator, _IP._playerPos, worldPosition);
                _displayObj.gameObject.SetActive(false);

                // Cancel Floor Indicator if NOT within range.
                if (Input.GetMouseButtonDown(0)) 
                {
                    // The return ends this frame's Update after the interrupt request.
                    if (getAbilityEvents._isCasting) getAbilityEvents.Cmd_InitCastInterrupt();
                    return;
                }
            }
        }
    }
}
