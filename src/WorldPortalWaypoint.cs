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
        
    }
    public void OnTriggerEnter(Collider other)
    {
        
    }
    public void Init_AttuneEffect()
    {

    }
}
