/*
 * Serializable holder for an array of tutorial tag strings.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Tutorial_Profile
{
    public string[] _tutorialTags;
}
