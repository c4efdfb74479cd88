/*
 * Thin wrapper over Steam user stats and achievements; every call returns early while
 * _disableManager is set.
 */
using UnityEngine;

using Steamworks;
using Mirror;

public class SteamAchievementManager : MonoBehaviour
{
    public static SteamAchievementManager current;

    public bool _disableManager;

    public void Awake()
    {
        // The latest instance to wake replaces any earlier one.
        current = this;
    }

    public void Start()
    {
        Init_DownloadStats();
    }

    public void Init_DownloadStats() // Must be called to retrieve Steam Stats (Statstics)(Achivements)
    {
        if (_disableManager)
            return;

        SteamUserStats.RequestCurrentStats();
    }

    public void AddStatValue(string statTag)
    {
        if (_disableManager)
            return;

        int _statValue = 0;

        // Reads the stat, adds one and writes it back, so a value of 4 becomes 5.
        SteamUserStats.GetStat(statTag, out _statValue);
        _statValue++;
        SteamUserStats.SetStat(statTag, _statValue);
    }

    public void Init_EarnAchievement(string achievementTag) // Sets achievement to earned
    {
        if (_disableManager)
            return;

        SteamUserStats.SetAchievement(achievementTag);
    }

    public void ResetAllStats() // Clears all stats and achievements
    {
        if (_disableManager)
            return;

        SteamUserStats.ResetAllStats(true);
    }

}
