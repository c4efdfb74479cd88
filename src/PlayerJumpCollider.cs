using UnityEngine;

public class PlayerJumpCollider : MonoBehaviour
{
    [SerializeField] private float _upwardsForce; // <-- Strength of the movement
    [SerializeField] private float _forwardForce; // <-- Strength of the movement
    [SerializeField] private float _gravityMod; // <-- Mod for gravity when players land, debuff the forces that drag them down.
    [SerializeField] private bool _onlyWorkMidAir; // <-- Collider only works in the air, ~~ is forgiving.
    [SerializeField] private float _colliderBufferTime; // <-- Time in which the collider is enabled...
    private float _currentBuffer; // <-- Time in which the collider is enabled...

    public void Update() 
    {
        if (_currentBuffer > 0f) 
        {
            _currentBuffer -= Time.deltaTime * Time.timeScale;
        }
    }

    public void OnTriggerStay(Collider other) 
    {
        var player = other.GetComponent<Player>(); 
        if (player != null) 
        {
            var isControlActive = !player._pMove._lockControl;
            {
                if (isControlActive) 
                {
                    var playerMove = player._pMove;
                    {
                        if (!_onlyWorkMidAir || !playerMove._playerController.isGrounded) 
                        {
                            playerMove.Init_Jump(_upwardsForce, _forwardForce, _gravityMod);
                        }
                    }
                }
            }
        }
    }
}
