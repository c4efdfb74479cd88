/*
 * Shortcuts to the local client's networked objects.
 */
using Mirror;

public static class NetActions
{
    public static Player LocalPlayer()
    {
        return NetworkClient.localPlayer != null ? NetworkClient.localPlayer.GetComponent<Player>() : null;
    }
}
