// Stand-in for Steamworks.NET's SteamMatchmaking: lobbies kept in this process (create, list with string filters, join, leave, lobby data, members).
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamMatchmaking
    {
        class Lobby
        {
            public ulong id, owner;
            public ELobbyType type;
            public int maxMembers;
            public readonly List<ulong> members = new List<ulong>();
            public readonly Dictionary<string, string> data = new Dictionary<string, string>();
        }

        // an id of a Steam lobby: universe public, account type chat, lobby instance flag
        const ulong LobbyIdBase = 0x0186000000000000UL;
        static uint nextLobby = 1;
        static readonly Dictionary<ulong, Lobby> lobbies = new Dictionary<ulong, Lobby>();
        static readonly List<(string key, string value, ELobbyComparison comparison)> filters = new List<(string, string, ELobbyComparison)>();
        static readonly List<ulong> lastList = new List<ulong>();

        internal static void Reset() { lobbies.Clear(); filters.Clear(); lastList.Clear(); }

        static ulong Me => SteamUser.GetSteamID().m_SteamID;

        public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
        {
            Lobby lobby = new Lobby { id = LobbyIdBase + nextLobby++, owner = Me, type = eLobbyType, maxMembers = cMaxMembers };
            lobby.members.Add(Me);
            lobbies[lobby.id] = lobby;
            SteamAPICall_t call = SteamAPI.Post(new LobbyCreated_t { m_eResult = EResult.k_EResultOK, m_ulSteamIDLobby = lobby.id });
            SteamAPI.Post(new LobbyEnter_t { m_ulSteamIDLobby = lobby.id, m_EChatRoomEnterResponse = (uint)EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess });
            return call;
        }

        // Stand-in: a lobby that another user's game made on their machine, with the data it set; no callback reaches this machine.
        public static CSteamID CreateLobbyOf(CSteamID owner, ELobbyType eLobbyType, int cMaxMembers, Dictionary<string, string> data)
        {
            Lobby lobby = new Lobby { id = LobbyIdBase + nextLobby++, owner = owner.m_SteamID, type = eLobbyType, maxMembers = cMaxMembers };
            lobby.members.Add(owner.m_SteamID);
            foreach (var kv in data) lobby.data[kv.Key] = kv.Value;
            lobbies[lobby.id] = lobby;
            return new CSteamID(lobby.id);
        }

        public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
        {
            EChatRoomEnterResponse response = EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
            if (!lobbies.TryGetValue(steamIDLobby.m_SteamID, out Lobby lobby)) response = EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist;
            else if (!lobby.members.Contains(Me))
            {
                if (lobby.members.Count >= lobby.maxMembers) response = EChatRoomEnterResponse.k_EChatRoomEnterResponseFull;
                else lobby.members.Add(Me);
            }
            return SteamAPI.Post(new LobbyEnter_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID, m_EChatRoomEnterResponse = (uint)response });
        }

        public static void LeaveLobby(CSteamID steamIDLobby)
        {
            // Leaving posts no callback here, while Steam tells the members who stay with a
            // LobbyChatUpdate_t.
            if (!lobbies.TryGetValue(steamIDLobby.m_SteamID, out Lobby lobby) || !lobby.members.Remove(Me)) return;
            if (lobby.members.Count == 0) lobbies.Remove(lobby.id);
            else if (lobby.owner == Me) lobby.owner = lobby.members[0];
        }

        public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
        {
            if (!lobbies.TryGetValue(steamIDLobby.m_SteamID, out Lobby lobby) || lobby.owner != Me) return false;
            // No LobbyDataUpdate_t is posted when the data changes here, while Steam sends one to
            // the lobby's members when the owner sets its data.
            lobby.data[pchKey] = pchValue;
            return true;
        }

        public static string GetLobbyData(CSteamID steamIDLobby, string pchKey)
        {
            return lobbies.TryGetValue(steamIDLobby.m_SteamID, out Lobby lobby) && lobby.data.TryGetValue(pchKey, out string value) ? value : "";
        }

        public static bool RequestLobbyData(CSteamID steamIDLobby)
        {
            byte found = lobbies.ContainsKey(steamIDLobby.m_SteamID) ? (byte)1 : (byte)0;
            SteamAPI.Post(new LobbyDataUpdate_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID, m_ulSteamIDMember = steamIDLobby.m_SteamID, m_bSuccess = found });
            return true;
        }

        // Stand-in: the lobby's owner removes a member; Steam tells that member with LobbyKicked_t.
        public static void KickLobbyMember(CSteamID steamIDLobby, CSteamID steamIDMember)
        {
            if (!lobbies.TryGetValue(steamIDLobby.m_SteamID, out Lobby lobby) || !lobby.members.Remove(steamIDMember.m_SteamID)) return;
            SteamAPI.Post(new LobbyKicked_t { m_ulSteamIDLobby = lobby.id, m_ulSteamIDAdmin = lobby.owner }, steamIDMember.m_SteamID);
        }

        public static int GetNumLobbyMembers(CSteamID steamIDLobby)
        {
            return lobbies.TryGetValue(steamIDLobby.m_SteamID, out Lobby lobby) && lobby.members.Contains(Me) ? lobby.members.Count : 0;
        }

        public static void AddRequestLobbyListStringFilter(string pchKeyToMatch, string pchValueToMatch, ELobbyComparison eComparisonType)
        {
            filters.Add((pchKeyToMatch, pchValueToMatch, eComparisonType));
        }

        // public lobbies whose data passes every filter set since the last request (a string filter compares ordinally)
        public static SteamAPICall_t RequestLobbyList()
        {
            lastList.Clear();
            foreach (Lobby lobby in lobbies.Values)
            {
                if (lobby.type != ELobbyType.k_ELobbyTypePublic) continue;
                bool pass = true;
                foreach (var (key, value, comparison) in filters)
                {
                    lobby.data.TryGetValue(key, out string have);
                    int c = string.CompareOrdinal(have ?? "", value ?? "");
                    switch (comparison)
                    {
                        case ELobbyComparison.k_ELobbyComparisonEqualToOrLessThan: pass &= c <= 0; break;
                        case ELobbyComparison.k_ELobbyComparisonLessThan: pass &= c < 0; break;
                        case ELobbyComparison.k_ELobbyComparisonEqual: pass &= c == 0; break;
                        case ELobbyComparison.k_ELobbyComparisonGreaterThan: pass &= c > 0; break;
                        case ELobbyComparison.k_ELobbyComparisonEqualToOrGreaterThan: pass &= c >= 0; break;
                        case ELobbyComparison.k_ELobbyComparisonNotEqual: pass &= c != 0; break;
                    }
                }
                if (pass) lastList.Add(lobby.id);
            }
            filters.Clear();
            return SteamAPI.Post(new LobbyMatchList_t { m_nLobbiesMatching = (uint)lastList.Count });
        }

        public static CSteamID GetLobbyByIndex(int iLobby)
        {
            return iLobby >= 0 && iLobby < lastList.Count ? new CSteamID(lastList[iLobby]) : CSteamID.Nil;
        }
    }
}
