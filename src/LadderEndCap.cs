using UnityEngine;

public class LadderEndCap : MonoBehaviour
{
    [Header("Ladder End Cap")]
    public bool _bottomEndcap = false;
    [SerializeField]private float _topEndCapJumpForce;

    public void Awake()
    {
        if(_bottomEndcap)
            transform.localScale = new Vector3(1, 7, 1);
        else
            transform.localScale = new Vector3(1, 20, 1);
    }

    public void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("Player"))
            return;

        PlayerStats _p = other.GetComponentInParent<PlayerStats>();

        if(_p != null)
        {
            if(!_bottomEndcap)
            {
                _p._entityRigid.velocity = Vector3.zero;
                _p._entityRigid.velocity += Vector3.up * _topEndCapJumpForce;
            }
        }
    }
}
