// Stand-in for the UnityEngine.AI namespace, which src imports (CreepBehavior.cs) without using its members.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}
