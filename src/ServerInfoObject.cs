/*
 * Holds the server name, MOTD and connection limit as SyncVars, so values the server writes reach
 * every client.
 */
using System;
using Mirror;
using UnityEngine;

public class ServerInfoObject : NetworkBehaviour
{
    public static ServerInfoObject _current;

    [Header("Server Info Object")]
    [SyncVar] public string _serverName;
    [SyncVar] public string _serverMOTD;
    [SyncVar] public int _maxConnections;

    public void Awake()
    {
    }
}
