// Stand-in for Final IK (RootMotion.FinalIK): the aim solver's target and whether a body is
// ragdolled. No pose is solved.
using UnityEngine;

namespace RootMotion.FinalIK;

public class IKSolverAim
{
    public Transform target;
}

public class AimIK : MonoBehaviour
{
    public readonly IKSolverAim solver = new();
}

public class RagdollUtility : MonoBehaviour
{
    public bool Ragdolled { get; private set; }

    public void EnableRagdoll() => Ragdolled = true;
    public void DisableRagdoll() => Ragdolled = false;
}
