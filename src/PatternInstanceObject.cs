/*
 * A component with two flags: one for hard difficulty only and one for host camera scaling.
 */
using UnityEngine;

public class PatternInstanceObject : MonoBehaviour
{
    public bool _hardDifficultyOnly;
    public bool _applyEnvironmentHostCameraScale;
}
