/*
 * Serializable dialog entry holding a key, text, alternate texts, portrait, animation tag, UI
 * prompt and a list of selectable choices.
 */
using System;
using UnityEngine;

[Serializable]
public class Dialog
{
	public string _dialogKey;

	[TextArea(3, 3)]
	public string _dialogInput;

	public string[] _altInputs;

	public Sprite facepic;

	public string _npcAnimationTag;

	public DialogUIPrompt _dialogUI;

	[Space]
	public DialogSelection[] _dialogSelections;
}
