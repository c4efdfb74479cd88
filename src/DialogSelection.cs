using System;
using UnityEngine;

/// <summary>
/// Serializable choice with a caption and an icon, naming the dialog index it sets.
/// </summary>
[Serializable]
public class DialogSelection
{
	public string _selectionCaption;

	public Sprite _selectionIcon;

	public int _setDialogIndex;
}
