using UnityEngine;
using Mirror;

public class WorldPortalWaypoint : MonoBehaviour
{
    [Header("World Portal Waypoint")]
    public ScriptableMapData _scriptMapData;

    // The determinant if the player entity's map data is the same as the scriptable
    // map data of this waypoint instance.
    public bool _isAttuned;

    [Header("Visual")]
    [SerializeField] public GameObject _unattunedVisualObject;
    [SerializeField] public ParticleSystem _initAttuneEffect;
    [SerializeField] public ParticleSystem _attunedEffect;
    [SerializeField] public ParticleSystem[] _attunedTorches;

    [Space]
    [SerializeField] public AudioSource _attunedAsrc;
    [SerializeField] public AudioSource _unattunedAsrc;
    [SerializeField] public AudioSource _initAttunementAsrc;


    public void Start()
    {

    }
    public void Update()
    {
        // attuned once the local player holds the waypoint's map; its visuals and sounds follow
        _isAttuned = Player._mainPlayer != null && Player._mainPlayer._waypointAttunements.Contains(_scriptMapData._mapLockID);
        _unattunedVisualObject.SetActive(!_isAttuned);
        _unattunedAsrc.enabled = !_isAttuned;
        _attunedAsrc.enabled = _isAttuned;
        if (_isAttuned && !_attunedEffect.isPlaying)
            _attunedEffect.Play();
        else if (!_isAttuned && _attunedEffect.isPlaying)
            _attunedEffect.Stop();
    }
    public void OnTriggerEnter(Collider other)
    {
        // the local player reaching the waypoint attunes its map
        if (Player._mainPlayer == null || other.GetComponent<Player>() != Player._mainPlayer || _isAttuned)
            return;

        Player._mainPlayer._waypointAttunements.Add(_scriptMapData._mapLockID);
        Init_AttuneEffect();
    }
    public void Init_AttuneEffect()
    {
        _initAttuneEffect.Play();
        _initAttunementAsrc.Play();
    }
}
