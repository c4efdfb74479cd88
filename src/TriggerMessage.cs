/*
 * Serializable message texts: single, incomplete, an array, and a sent flag.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TriggerMessage
{
    public string _singleMessage;
    public string _incompleteMessage;
    public string[] _triggerMessageArray;
    public bool _sentMsg;
}
