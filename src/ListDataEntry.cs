/*
 * Abstract MonoBehaviour base for list rows, so only subclasses can be attached; it holds a label
 * Text and a numeric ID.
 */
using UnityEngine;
using Mirror;
using UnityEngine.UI;
using System.Collections.Generic;

public abstract class ListDataEntry : MonoBehaviour
{
    [Header("List Data Entry")]
    public Text _dataNameText;
    public int _dataID;
    public bool _isHighlighted = false; //used as a boolean to represent when a data entry has been selected at the cursor
}
