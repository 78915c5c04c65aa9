/*
 * Starts the character with its ragdoll disabled and enables it when EnableRagdoll is called or
 * the Space key is pressed.
 */
using RootMotion.FinalIK;
using UnityEngine;

public class NpcRagdollController : MonoBehaviour
{
    [SerializeField] RagdollUtility ragdoll;

    private void Start()
    {
        ragdoll.DisableRagdoll();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            EnableRagdoll();
        }
    }

    public void EnableRagdoll()
    {
        ragdoll.EnableRagdoll();
    }
}
