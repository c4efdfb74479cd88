// Stand-in for the DynamicBone package: the component with the elasticity fields the game sets (named as the game's callers use them).
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
    public float m_Elasticity;
    public float _setOriginElasticity;
}
