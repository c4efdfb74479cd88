// Stand-in for Steamworks.NET's SteamAPI and Callback<T>: the local user from the environment; callbacks queued and delivered by RunCallbacks, which runs at each frame's end,
// each to the user whose call raised it (a user signed in before it arrives is another machine, whose game is not this one).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Steamworks
{
    public static class SteamAPI
    {
        static bool initialized;
        static ulong nextCall;
        static readonly List<(ulong user, object result)> queue = new List<(ulong, object)>();
        internal static readonly List<(Type type, Action<object> call)> callbacks = new List<(Type, Action<object>)>();

        internal static ulong localId;
        internal static string localName;

        static SteamAPI()
        {
            EngineLoop.FrameEnded += RunCallbacks;
            EngineLoop.Resetting += Reset;
        }

        static void Reset()
        {
            initialized = false;
            queue.Clear();
            callbacks.Clear();
            localName = null;
            SteamMatchmaking.Reset();
            SteamManager.s_instance = null;
        }

        public static bool Init()
        {
            EnsureUser();
            initialized = true;
            return true;
        }

        public static void Shutdown() { initialized = false; }

        public static bool IsSteamRunning() => initialized;

        public static void RunCallbacks()
        {
            if (queue.Count == 0) return;
            var due = queue.ToArray();
            queue.Clear();
            foreach (var (user, result) in due)
            {
                if (user != localId) continue;
                foreach (var (type, call) in callbacks.ToArray())
                {
                    if (type != result.GetType()) continue;
                    try { call(result); }
                    catch (Exception e) { Debug.LogError("Exception in Steam callback " + type.Name + ": " + e); }
                }
            }
        }

        internal static SteamAPICall_t Post(object result) => Post(result, localId);

        internal static SteamAPICall_t Post(object result, ulong user)
        {
            EnsureUser();
            queue.Add((user == 0 ? localId : user, result));
            return new SteamAPICall_t(++nextCall);
        }

        // the persona name from STEAM_USER_NAME, else USER, else the OS user; the id from STEAM_USER_ID, else made from the name
        static void SignInFromEnvironment()
        {
            string name = Environment.GetEnvironmentVariable("STEAM_USER_NAME");
            if (string.IsNullOrEmpty(name)) name = Environment.GetEnvironmentVariable("USER");
            if (string.IsNullOrEmpty(name)) name = Environment.UserName;
            ulong.TryParse(Environment.GetEnvironmentVariable("STEAM_USER_ID"), out ulong id);
            SteamUser.SignIn(id, name);
        }

        internal static void EnsureUser()
        {
            if (localName == null) SignInFromEnvironment();
        }

        internal static ulong AccountIdOf(string name)
        {
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(name)) hash = (hash ^ b) * 16777619;
            return 76561197960265728UL + (hash & 0x7FFFFFFF);
        }
    }

    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);

        readonly DispatchDelegate func;

        Callback(DispatchDelegate func) { this.func = func; }

        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> callback = new Callback<T>(func);
            SteamAPI.callbacks.Add((typeof(T), result => callback.func((T)result)));
            return callback;
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            SteamAPI.EnsureUser();
            return new CSteamID(SteamAPI.localId);
        }

        // Stand-in: the id of another Steam user, as SignIn makes it from the name.
        public static CSteamID IdOf(string personaName) => new CSteamID(SteamAPI.AccountIdOf(personaName));

        // Stand-in: act as another Steam user of this machine (0 makes the id from the name).
        public static void SignIn(ulong steamId, string personaName)
        {
            SteamAPI.localName = personaName;
            SteamAPI.localId = steamId != 0 ? steamId : SteamAPI.AccountIdOf(personaName);
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            SteamAPI.EnsureUser();
            return SteamAPI.localName;
        }

        // the overlay is Steam's own window: the stand-in only reports that it was asked for
        public static void ActivateGameOverlayInviteDialog(CSteamID steamIDLobby)
        {
            Debug.Log("Steam overlay: invite friends to lobby " + steamIDLobby);
        }

        // Stand-in: the user accepts a friend's invite to a lobby in the overlay.
        public static void AcceptLobbyInvite(CSteamID steamIDLobby, CSteamID steamIDFriend)
        {
            SteamAPI.Post(new GameLobbyJoinRequested_t { m_steamIDLobby = steamIDLobby, m_steamIDFriend = steamIDFriend });
        }
    }

    public static class SteamUserStats
    {
        static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        static readonly HashSet<string> achievements = new HashSet<string>();

        static SteamUserStats() { EngineLoop.Resetting += () => { stats.Clear(); achievements.Clear(); }; }

        public static bool RequestCurrentStats() => true;

        public static bool GetStat(string pchName, out int pData)
        {
            stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            stats[pchName] = nData;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = achievements.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            achievements.Add(pchName);
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            stats.Clear();
            if (bAchievementsToo) achievements.Clear();
            return true;
        }
    }
}
