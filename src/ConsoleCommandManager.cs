using UnityEngine;

public class ConsoleCommandManager : MonoBehaviour
{
    public HostConsole _hostConsole;

    public bool _isEmittingShutdown;

    public void Awake()
    {
    }

    public void Update()
    {

    }

    /// Console Commands.
    public void Init_ConsoleCommand(string _name, string _output)
    {
    }

    public void Init_ClearBanList()
    {
    }

    public void Init_BanClient(int _peerEntryIndex, int _conID)
    {
    }

    public void Init_KickClient(int _peerEntryIndex, int _conID)
    {
    }
    ///
}
