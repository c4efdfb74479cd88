/*
 * Serializable link from a chat command to an animation tag and a chat message.
 */
using System;

[Serializable]
public class EmoteCommand
{
	public string _emoteChatCommand;

	public string _emoteAnimationTag;

	public string _emoteChatMessage;
}
