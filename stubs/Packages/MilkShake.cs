// Stand-in for the MilkShake camera-shake package: the components the game names (its parameter types are in src/MilkShake).
using UnityEngine;

namespace MilkShake
{
    public class Shaker : MonoBehaviour { }
    public class ShakePreset : ScriptableObject { }
}
