/*
 * Pairs a latency threshold, held as two integers, with a buffer value.
 */
using UnityEngine;

[System.Serializable]
public class LatencyBuffers
{
    [HideInInspector] public string _latencyBufferTag;
    public Vector2Int _latencyThreshold;
    public float _bufferValue;
}
