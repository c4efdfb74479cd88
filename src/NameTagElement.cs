/*
 * Keeps an overhead name tag turned toward the main camera and shows the nickname text when the
 * camera is close or the tag is forced on. The text shows within _distanceToScaleTag, 4 by
 * default. When _distanceDisableNameTag is set, the whole tag object is also switched off beyond
 * _distanceToShowTag, 12 by default.
 */
using UnityEngine;
using UnityEngine.UI;
using Mirror;

public class NameTagElement : MonoBehaviour
{
    [Header("In-Game Nametag Element")]
    public Text _nicknameText = null;
    public GameObject _nameTagObject = null;

    [SerializeField]
    public Transform _nameTagScaleObject = null;
    [SerializeField]
    public float _distanceToShowTag = 12f, _distanceToScaleTag = 4f;
    [SerializeField]
    public bool _distanceDisableNameTag = false;
    public bool _enableNameTag = false;


    public void Update()
    {
        if (CameraFunction._current == null) return;

        _nicknameText.enabled = _enableNameTag || (Vector3.Distance(CameraFunction._current.transform.position, transform.position) <= _distanceToScaleTag);

        if (_distanceDisableNameTag)
        {
            _nameTagObject.SetActive(Vector3.Distance(CameraFunction._current.transform.position, transform.position) <= _distanceToShowTag || _enableNameTag);
        }

        // Eases toward a 30 degree pitch matching the camera's yaw, at 5 × deltaTime per frame.
        _nameTagObject.transform.rotation = Quaternion.Slerp(_nameTagObject.transform.rotation, Quaternion.Euler(new Vector2(30f, CameraFunction._current.transform.eulerAngles.y)), Time.deltaTime * 5f);

        _nameTagScaleObject.localScale = Vector3.Lerp(_nameTagScaleObject.localScale, Vector3.one, 15f * Time.deltaTime);
    }
}
