using UnityEngine;
using Mirror;

//----------------------------------------
// [System : RotateObject]
// - A simple script that is meant to be used on MonoBehaviours to they can rotate to whatever transform
//   they want.
// 
// - This can be used on platforms, musical instruments or anything that is simple.
//----------------------------------------


public class RotateObject : MonoBehaviour
{
    [Range(-360, 360)]
    [SerializeField] public float _rotX;
    [Range(-360, 360)]
    [SerializeField] public float _rotY;
    [Range(-360, 360)]
    [SerializeField] public float _rotZ;

    [SerializeField] public bool _ignoreX = false;
    [SerializeField] public bool _ignoreY = false;
    [SerializeField] public bool _ignoreZ = false;

    [Header("Rotation Interpolation")]
    [SerializeField] public bool _lerpRotation = false;
    [SerializeField] public float _lerpTime =1.0f;

    //Lerp Variables
    public float startRotX;
    public float startRotY;
    public float startRotZ;

    public float endRotX;
    public float endRotY;
    public float endRotZ;

    public void OnEnable ()
    {
        if (_ignoreX)
        {
            _rotX = transform.eulerAngles.x;
        }
        if (_ignoreY)
        {
            _rotY = transform.eulerAngles.y;
        }
        if (_ignoreZ)
        {
            _rotZ = transform.eulerAngles.z;

        }
    }

    // Update is called once per frame
    public void Update ()
    {
       
    }

    public void Init_LerpValues ()
    {

    }


    // --- Alter the transforms rotation ---
    public void Alter_RotationValues (Vector3 _rot)
    {
      
    }


    public void Init_RandomSpinRotation (Vector3 _rot, float _time)
    {
        _lerpTime = _time;
        Alter_RotationValues(_rot);
    }

    public void Reset_RotationYAxis ()
    {
        Alter_RotationValues(new Vector3(_rotX, 0, _rotZ));
    }

    // --- Modify the transform over the duration of this update ---
    public void Handle_Rotation ()
    {

    }

}
