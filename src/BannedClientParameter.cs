/*
 * Serializable record of a banned client's nickname, Steam ID and address, all stored as strings.
 */
using System;

[Serializable]
public class BannedClientParameter
{
	public string _characterNickname;

	public string _steamID;

	public string _address;
}
