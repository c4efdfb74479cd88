/// <summary>
/// Serializable host settings: server name, password, _serverMotd text, connection cap, stream
/// mode, and lists of banned and muted clients.
/// </summary>
[System.Serializable]
public class ServerHostSettings_Profile
{
    public string _serverName;
    public string _serverPassword;
    public string _serverMotd;
    public int _maxAllowedConnections;
    public int _gameHostModeIndex;
    public bool _streamMode;
    public BannedClientParameter[] _banList;
    public BannedClientParameter[] _mutedList;
}
