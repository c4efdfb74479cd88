/*
 * Short dash skill gated by mana. Init checks _currentMana against _manaCost and starts
 * Init_MovementExecution, or ends the skill at once when mana is short. Update spawns the
 * condition indicator each frame and counts dash presses: the first press, or holding dash
 * afterwards, starts another execution, and a second press ends the skill. BlinkAction moves a
 * player forward instantly with fast animation, which Init_MovementExecution resets after 0.15
 * seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillBehavior_Blink : SkillObjectBehavior
{
    [Header("Skill Behavior - Blink")]
    [SerializeField] public ScriptableCondition _blinkConditionVisual;
    [SerializeField] public float _blinkSpeed;
    [SerializeField] public int _manaCost;
    
    public bool _executeMovement;
    public Vector3 _directionalInput;
    public int _dashPresses;
    public override void Init_SkillBehavior()
    {
        // check to see if we have mana
        if (_pStatus._currentMana >= _manaCost)
        {
			_executeMovement = false;
			_directionalInput = GameManager._current.CameraRelativeFlatten(transform.up, Vector3.up);

            StartCoroutine(Init_MovementExecution());
        }
        else // consider us "complete"
        {
			_isInitializing = false;
		}
    }
    public override void End_SkillBehavior()
    {
        if (_pind != null)
        {
            _executeMovement = false;

            Destroy(_pind.gameObject);
        }
    }
    /// <summary>
    /// Moves the player _blinkSpeed units along its facing, so 8 moves it 8 units; the rotation is
    /// copied from this skill object.
    /// </summary>
    public void BlinkAction(Player _p)
    {
        Vector3 _currentPos = _p.gameObject.transform.position;
        Vector3 _movePos = _currentPos + _p.gameObject.transform.forward * _blinkSpeed;
        Quaternion _moveRot = transform.rotation;

        _p.gameObject.transform.position = _movePos;
        _p.gameObject.GetComponent<Animator>().speed = 4;
        _p.gameObject.transform.rotation = _moveRot;
    }
    public IEnumerator Init_MovementExecution()
    {
        // Mana is charged only when no charged execution is still running, so executions started
        // inside the same 0.15-second window share one charge.
        if(!_executeMovement)
        {
            _pStatus.CmdModifyEntityStates("mana", _manaCost, false);
            _executeMovement = true;
        }

        yield return new WaitForSeconds(0.15f);

        _p.GetComponent<Animator>().speed = 1;
        _executeMovement = false;
    }
    public override void Update_SkillBehavior()
    {
        // Runs every frame, so a new indicator object is spawned on each frame.
        SpawnNewObject(_blinkConditionVisual._conditionObject, transform.position, transform.localRotation.eulerAngles);

        // do this behavior every frame because skill visual is being used

        if (Input.GetKeyDown(InputControlManager.current._dash))
        {
            _dashPresses++;

            if (_dashPresses == 1)
                StartCoroutine(Init_MovementExecution());
            else
                _isInitializing = false;
        }
        else if (Input.GetKey(InputControlManager.current._dash))
        {

            // Holding dash after the first press starts a new execution on every frame.
            if (_dashPresses == 1)
                StartCoroutine(Init_MovementExecution());
        }
    }
}
