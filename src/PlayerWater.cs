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
	}

	public void Update(){
		Handle_UnderwaterGravity();
		Handle_LoadBuffer();
	}

	public void Handle_UnderwaterGravity(){
		if(_inWater){
			_pMove._gravity.y -= _pMove.gravityScale * 0.8f;
			_pMove._gravity.x *= 0.95f;
			if(_pMove._gravity.y < -12){
				_pMove._gravity.y = -12;
			}
			if(Time.timeScale < 0.91f){ //does not apply to the other events
				if(_pMove._gravity.x < 1.0f && _pMove._gravity.x > -1.0f){
					_pMove._gravity.x = 0f;
				}
			}
		}
	}

	public void Handle_LoadBuffer(){
		if(_currentLoadBuffer > 0){
			_currentLoadBuffer -= Time.deltaTime * 0.8f;
      _pMove._playerController.Move((_pMove._gravity * 2.2f) * Time.deltaTime);
		}
		else{
			_allowSwimUpBuffer -= Time.deltaTime * 4.8f;
			if(_allowSwimUpBuffer < 0){
				_canSwimUp = false;
			}
			else{
				_canSwimUp = true;
			}
		}
	}

	public void OnTriggerEnter(Collider other){
	}

	public void OnTriggerStay(Collider other){
		if(!_inWater){
			_inWater = true;
		}
	}

	public void OnTriggerExit(Collider other){
	}

	public void Init_ExitWater(){
	}
}
