/*
 * Byte-backed enum of three zone difficulty levels: easy, normal, hard.
 */
using UnityEngine;

public enum ZoneDifficulty : byte
{
    EASY,
    NORMAL,
    HARD,
}
