// Stand-in for Mirror's connections: the host's local pair (connection id 0) and further peers made by NetworkServer.ConnectPeer; no transport.
using System.Collections.Generic;

namespace Mirror
{
    public abstract class NetworkConnection
    {
        public readonly int connectionId;
        public bool isReady;
        public NetworkIdentity identity { get; internal set; }
        public readonly HashSet<NetworkIdentity> owned = new HashSet<NetworkIdentity>();

        protected NetworkConnection(int connectionId) { this.connectionId = connectionId; }

        public abstract void Send<T>(T message) where T : struct, NetworkMessage;
        public abstract void Disconnect();
    }

    public class NetworkConnectionToClient : NetworkConnection
    {
        public string address { get; }
        internal bool connected = true;
        // Stand-in: what the server sent to this peer (a peer's own game is not in this process).
        public readonly List<NetworkMessage> received = new List<NetworkMessage>();

        public NetworkConnectionToClient(int connectionId, string address) : base(connectionId) { this.address = address; }

        public override void Send<T>(T message)
        {
            if (connected) received.Add(message);
        }

        // Stand-in: the peer's client sends a message; it goes through the server's registered handler.
        public void SendToServer<T>(T message) where T : struct, NetworkMessage
        {
            if (connected) NetworkServer.Receive(this, message);
        }

        public override void Disconnect()
        {
            if (connected) NetworkServer.RemoveConnection(this);
        }
    }

    public class LocalConnectionToClient : NetworkConnectionToClient
    {
        public LocalConnectionToClient() : base(0, "localhost") { }

        public override void Send<T>(T message)
        {
            if (connected) NetworkClient.Receive(message);
        }

        public override void Disconnect() => NetworkClient.Disconnect();
    }

    public class NetworkConnectionToServer : NetworkConnection
    {
        public NetworkConnectionToServer() : base(0) { }

        public override void Send<T>(T message)
        {
            if (NetworkServer.localConnection != null) NetworkServer.Receive(NetworkServer.localConnection, message);
        }

        public override void Disconnect() => NetworkClient.Disconnect();
    }
}
