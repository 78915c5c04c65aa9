// Stand-in for Unity's navigation (UnityEngine.AI): an agent's velocity and speed; no path is found.
namespace UnityEngine.AI;

public class NavMeshAgent : Component
{
    public Vector3 velocity;
    public float speed;
}
