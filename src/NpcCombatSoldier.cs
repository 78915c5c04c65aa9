/*
 * Ranged combat for a soldier NPC that points an IK solver at its target and fires its gun on a
 * fixed cooldown. Attack is meant to be called every tick: it advances the cooldown by the frame
 * time, retargets the IK only when the target object changes, and fires once the cooldown has
 * elapsed. Its other status methods return Success.
 */
using NodeCanvas.Framework;
using RootMotion.FinalIK;
using UnityEngine;
using Zero;

public class NpcCombatSoldier : NpcCombatAbstract
{
    [SerializeField] private Animator animator;
    private static readonly int shoot = Animator.StringToHash("Attack");

    private float nextTime = 0;

    [SerializeField] private float cooldownTimeShoot = 2.0f;
    [SerializeField] private ExtGunBase gun;
    [SerializeField] private AimIK aim;

    private Transform oldTransform;

    private PlayerTargetPosition playerTargetPosition;

    public void UnAttachWeapon()
    {
        // Detaching the gun and adding a Rigidbody lets it fall as a free physics object.
        gun.gameObject.transform.parent = null;
        gun.gameObject.AddComponent<Rigidbody>();
    }

    public override Status Attack(GameObject target, bool isRange)
    {
        nextTime += Time.deltaTime;

        // The aim point is resolved once per new target, preferring the PlayerTargetPosition point
        // when the target has one.
        if (oldTransform == null || oldTransform != target.transform)
        {
            oldTransform = target.transform;
            playerTargetPosition = target.GetComponent<PlayerTargetPosition>();

            if (playerTargetPosition != null)
            {
                aim.solver.target = playerTargetPosition.GetTarget();
            }
            else
            {
                aim.solver.target = target.transform;
            }
        }

        // With the default 2 s cooldown and a call every frame at 60 fps, a shot fires about every
        // 120 calls.
        if (nextTime >= cooldownTimeShoot)
        {
            nextTime = 0;

            animator.SetTrigger(shoot);
            RangeAttack(target);
        }

        return Status.Success;
    }

    public override Status ResetCooldown()
    {
        // Setting elapsed time to the full cooldown makes the next Attack call fire immediately.
        nextTime = cooldownTimeShoot;
        return Status.Success;
    }

    public override Status GetAttackStatus()
    {
        return Status.Success;
    }

    public override Status Aggressive()
    {
        return Status.Success;
    }

    private void RangeAttack(GameObject target)
    {
        gun.CallShoot();
    }
}
