/*
 * Feeds the animator a 0–1 Speed value each frame from the agent's current velocity relative to
 * its configured speed.
 */
using UnityEngine;
using UnityEngine.AI;

public class NpcMovementAnimator : MonoBehaviour
{
    [SerializeField] private Animator animator;
    private static readonly int SpeedAnim = Animator.StringToHash("Speed");

    [SerializeField] private NavMeshAgent agent;

    private void Update()
    {
        // For example, moving at 2 with speed 4 gives 0.5; a zero speed skips the division and is
        // then forced to 0.
        var value = agent.velocity.magnitude / (agent.speed > 0 ? agent.speed : 1.0f);

        if (agent.speed == 0)
        {
            value = 0; 
        }

        value = Mathf.Clamp(value, 0.0f, 1.0f);
        
        animator.SetFloat(SpeedAnim, value);
    }
}
