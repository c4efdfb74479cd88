/*
 * Tracks whether the player is inside a Water-layer trigger and adjusts PlayerMove while there. On
 * entry and exit it plays the water sound and effect and swaps the jump force. Each frame, Update
 * reshapes gravity under water and then runs the load and swim-up buffers.
 */
using UnityEngine;

public class PlayerWater : MonoBehaviour {
	public Player _player;
	public PlayerMove _pMove;
	public PlayerVisual _pVisual;
	public PlayerSound _pSound;

	[Header("Player Water")]
	[SerializeField]
	public float _currentLoadBuffer;
	public bool _inWater;
	public bool _overWaterLevel;

	public bool _canSwimUp;
	public float _allowSwimUpBuffer;

	public void Awake(){
		_player = GetComponent<Player>();
		_pMove = GetComponent<PlayerMove>();
		_pVisual = GetComponent<PlayerVisual>();
		_pSound = GetComponent<PlayerSound>();
	}

	public void Update(){
		Handle_UnderwaterGravity();
		Handle_LoadBuffer();
	}

	public void Handle_UnderwaterGravity(){
		if(_inWater){
			// Applied once per frame and not scaled by deltaTime. Y falls by 0.8 × gravityScale
			// but is clamped at -12, and x loses 5% each frame.
			_pMove._gravity.y -= _pMove.gravityScale * 0.8f;
			_pMove._gravity.x *= 0.95f;
			if(_pMove._gravity.y < -12){
				_pMove._gravity.y = -12;
			}
			if(Time.timeScale < 0.91f){ //does not apply to the other events
				// Below that time scale, horizontal drift between -1 and 1 is snapped to zero.
				if(_pMove._gravity.x < 1.0f && _pMove._gravity.x > -1.0f){
					_pMove._gravity.x = 0f;
				}
			}
		}
	}

	public void Handle_LoadBuffer(){
		// While the buffer is positive, it drains 0.8 per second and the controller moves along
		// 2.2× gravity. For example, a buffer of 1 lasts 1.25 s.
		if(_currentLoadBuffer > 0){
			_currentLoadBuffer -= Time.deltaTime * 0.8f;
      _pMove._playerController.Move((_pMove._gravity * 2.2f) * Time.deltaTime);
		}
		else{
			// Swim-up stays allowed while this buffer is non-negative. It drains 4.8 per second,
			// so 0.6 lasts 0.125 s.
			_allowSwimUpBuffer -= Time.deltaTime * 4.8f;
			if(_allowSwimUpBuffer < 0){
				_canSwimUp = false;
			}
			else{
				_canSwimUp = true;
			}
		}
	}

	// The water's volume: a trigger on the Water layer.
	public static bool Is_Water(Collider other){
		return other.gameObject.layer == LayerMask.NameToLayer("Water");
	}

	public void OnTriggerEnter(Collider other){
		if(!Is_Water(other)){
			return;
		}
		_inWater = true;
		_pSound._aSrcGeneral.PlayOneShot(_pSound._waterEnter);
		_pVisual._waterEnterEffect.Play();
		_pMove._jumpForce = _pMove._underwaterJumpForce;
	}

	public void OnTriggerStay(Collider other){
		// Restores the flag without the enter sound, effect or jump-force change.
		if(!_inWater && Is_Water(other)){
			_inWater = true;
		}
	}

	public void OnTriggerExit(Collider other){
		if(Is_Water(other)){
			Init_ExitWater();
		}
	}

	public void Init_ExitWater(){
		_inWater = false;
		_overWaterLevel = false;
		_pSound._aSrcGeneral.PlayOneShot(_pSound._waterExit);
		_pVisual._waterExitEffect.Play();
		_pMove._jumpForce = _pMove._standardJumpForce;
	}
}
