/*
 * Declares the one call an interactable must provide, which takes a Mirror NetworkIdentity.
 */
using Mirror;

public interface IInteractable
{
    void Init_PickupItem(NetworkIdentity _netID);
}
