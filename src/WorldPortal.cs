using UnityEngine;
using Mirror;

public class WorldPortal : NetworkBehaviour
{
    [Header("World Portal Entity")]
    public ScriptableMapData[] _worldPortalSlots;
    public AudioSource[] _cachedAudioSources;
    [SerializeField] public Collider _worldPortalCollider;
    public int _selectedPortalEntry;


    [ContextMenu("Allocate World Portal Data")]
    public void Allocate_PortalData()
    {

    }
    public void Awake()
    {

    }
    public void Update()
    {
        
    }
}
