// Stand-in for Steamworks.NET's SteamManager helper: made on first use, it initialises SteamAPI and runs its callbacks in Update.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    internal static SteamManager s_instance;
    bool m_bInitialized;

    static SteamManager Instance => s_instance != null ? s_instance : new GameObject("SteamManager").AddComponent<SteamManager>();

    public static bool Initialized => Instance.m_bInitialized;

    void Awake()
    {
        if (s_instance != null) { Destroy(gameObject); return; }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        m_bInitialized = SteamAPI.Init();
    }

    void OnDestroy()
    {
        if (s_instance != this) return;
        s_instance = null;
        if (m_bInitialized) SteamAPI.Shutdown();
    }

    void Update()
    {
        if (m_bInitialized) SteamAPI.RunCallbacks();
    }
}
