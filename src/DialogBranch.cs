using System;
using UnityEngine;

[Serializable]
public class DialogBranch
{
	/// <summary>
	/// HideInInspector hides this tag from the inspector, but Unity still serializes its value.
	/// </summary>
	[HideInInspector]
	public string _dialogIndexTag;

	public Dialog[] dialogs;
}
