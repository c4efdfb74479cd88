/*
 * Places a bomb that settles onto the ground and later explodes, with Update driving the steps
 * through flags. While the bomb is neither discovered nor set, Update starts Init_BombSet, which
 * spawns the bomb visual and marks it discovered after _timeForBombSet. Once discovered, the first
 * ground contact in OnTriggerStay swaps the face and squashes the scale to mark it set. Whenever
 * _setToExplode is true, Update starts Init_BombExplosion.
 */
using Mirror;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillBehavior_bombtrap : SkillObjectBehavior
{
    public PlayerVisual _pVisual;

    [Header("Bomb Trap Skill")]
    [SerializeField] public GameObject _bombVisual;
    [SerializeField] public GameObject _bombFaceInit;
    [SerializeField] public GameObject _bombFacePreExplode;
    [SerializeField] public LerpScale _bombLerpScale;
    [SerializeField] public float _timeForBombSet;
    [SerializeField] public float _setGravityAdd;
    [SerializeField] public float _groundDetection;

    public float _gravityAdd;
    public bool _isBombDiscovered;
    public bool _isBombSet;
    public bool _isBombSetting;
    public bool _isGrounded;

    [Space]
    [SerializeField] public GameObject _bombExplosionObject;
    [SerializeField] public float _timeBeforeExplosion;
    public bool _setToExplode;

    public override void End_SkillBehavior()
    {
        _isInitializing = false;
    }
    public override void Init_SkillBehavior()
    {

    }
    public IEnumerator Init_BombSet()
    {
        // started once: the bomb is being set
        _isBombSetting = true;
        SpawnStartVfx(_bombVisual, transform.position, transform.localRotation.eulerAngles, Mathf.NegativeInfinity, false);

        yield return new WaitForSeconds(_timeForBombSet);

        _isBombDiscovered = true;
    }
    public override void Update_SkillBehavior()
    {
        if (!_isBombSet && !_isBombDiscovered && !_isBombSetting)
            StartCoroutine(Init_BombSet());

        // _gravityAdd is zero on the ground and _setGravityAdd in the air.
        if (_isGrounded)
            _gravityAdd = 0;
        else
            _gravityAdd = _setGravityAdd;

        if (_setToExplode)
            StartCoroutine(Init_BombExplosion());
    }
    public void OnTriggerStay(Collider other)
    {
        if (!_isBombSet && _isBombDiscovered)
        {
            // Ground counts when the collider is on GameManager's level ground layer or on either
            // of the two fixed layers.
            if (other.gameObject.layer == GameManager._current._levelGroundLayer
                || other.gameObject.layer == 12 // layer 12 = layerground
                || other.gameObject.layer == 23) // layer 23 = layer_climbLadder

            {
                _bombFaceInit.SetActive(false);
                _bombFacePreExplode.SetActive(true);

                // Gives LerpScale a target 0.1 lower on y than the current scale, so a y of 1
                // eases to 0.9.
                _bombLerpScale.setScale = new Vector3(_bombLerpScale.transform.localScale.x, _bombLerpScale.transform.localScale.y - 0.1f, _bombLerpScale.transform.localScale.z);

                _isBombSet = true;
            }
        }
    }
    public IEnumerator Init_BombExplosion()
    {
        // started once for the flag
        _setToExplode = false;

        // The delay is _timeBeforeExplosion divided by baseCastingStat, plus one second: 4 and 2
        // give 3 seconds.
        var _AddTimeBeforeExplosion = _timeBeforeExplosion / _AbilityEssentialsStats.baseCastingStat + 1;

        _p?._pVisual.Cmd_CrossFadeAnim("BombSkill", 0.1f, 0);

        yield return new WaitForSeconds(_AddTimeBeforeExplosion);

        _p?._pVisual.Cmd_CrossFadeAnim("idle", 0.1f, 0);
        SpawnStartVfx(_bombExplosionObject, transform.position, Vector3.zero, Mathf.NegativeInfinity, true);

        _p?._pSound.Cmd_PlaySound("Explosion", SoundType.VARYING);

        // Clearing _isInitializing marks the skill finished once the explosion has spawned.
        _isInitializing = false;
    }
}
