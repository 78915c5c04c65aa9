/*
 * Combat for one NPC type, run as coroutines that share one status field, so only one attack or
 * aggression animation plays at a time. UpdateTime must be called each frame to advance both
 * cooldown timers, which count elapsed seconds and are compared against the cooldown lengths. An
 * attack triggers its animation, then waits until the animation event AnimAttackCallback aims,
 * optionally shoots and clears the target. Attack and Aggressive return the status after the
 * coroutine's first step, so a newly started animation reports Running.
 */
using System.Collections;
using NodeCanvas.Framework;
using UnityEngine;

public class NpcCombatParazit : NpcCombatAbstract
{
    [SerializeField] private Animator animator;
    [SerializeField] private Zero.ExtGunBase weapon;
    [SerializeField] private float cooldownTimeAttack = 2.0f;
    [SerializeField] private float cooldownTimeAggressiveAnim = 2.0f;

    private static readonly int AttackAnim = Animator.StringToHash("Attack");
    private static readonly int AggressiveAnim = Animator.StringToHash("Aggressive");

    private bool isAggressiveAnimState = false;
    private bool isAttackAnimState = false;

    /// <summary>
    /// Seconds since the last attack finished; ResetCooldown sets it to the full cooldown so the
    /// next attack can start at once.
    /// </summary>
    private float nextTime = 0;
    private float nextTimeAggressive = 0;

    private Status status;
    private Status nextStatus;

    private Transform targetToAim;
    private bool isRange = false;
    private static readonly int IdleIdAnim = Animator.StringToHash("IdleId");

    public override Status ResetCooldown()
    {
        nextTime = cooldownTimeAttack;
        return Status.Success;
    }

    public override Status UpdateTime()
    {
        nextTime += Time.deltaTime;
        nextTimeAggressive += Time.deltaTime;

        return Status.Success;
    }

    public override Status Attack(GameObject target, bool isRange)
    {
        StartCoroutine(AttackState(target.transform, isRange));
        return status;
    }

    public override Status Aggressive()
    {
        IsAggressiveMode = true;

        StartCoroutine(PlayAggressiveAnim());

        return status;
    }

    public override Status GetAttackStatus()
    {
        // Running until elapsed time reaches the cooldown, e.g. 1.5 s against the default 2 s.
        if (nextTime < cooldownTimeAttack)
        {
            return Status.Running;
        }

        return Status.Success;
    }

    private IEnumerator PlayAggressiveAnim()
    {
        // Another animation is in progress, so this request does nothing.
        if (status == Status.Running)
            yield break;

        if (!isAggressiveAnimState)
        {
            // Running is set before the first yield, so the call that starts the animation returns
            // Running.
            status = Status.Running;
            yield return null;
            isAggressiveAnimState = true;
            animator.SetTrigger(AggressiveAnim);
            yield return null;
            yield return new WaitForSeconds(1.0f);
            status = Status.Success;
        }

        // The aggression animation can replay only after cooldownTimeAggressiveAnim seconds have
        // accumulated; until then the flag stays set and later calls skip the animation.
        if (nextTimeAggressive >= cooldownTimeAggressiveAnim)
        {
            nextTimeAggressive = 0;
            isAggressiveAnimState = false;
        }

        yield return null;
    }

    private IEnumerator AttackState(Transform target, bool isRange)
    {
        // With aggressive mode on, no attack starts until the aggression animation has been
        // triggered, and none starts while another animation is running.
        if (!isAggressiveAnimState && IsAggressiveMode || status == Status.Running)
            yield break;

        if (nextTime >= cooldownTimeAttack)
        {
            this.targetToAim = target;
            status = Status.Running;
            this.isRange = isRange;
            animator.SetTrigger(AttackAnim);
            // This wait ends only when AnimAttackCallback clears targetToAim, so the attack
            // animation must fire that event or status stays Running.
            yield return new WaitUntil(() => targetToAim == null);
            status = Status.Success;
            
            nextTime = 0;
            // Picks idle variant 0 or 1, since the int overload of Random.Range excludes the upper
            // bound.
            animator.SetInteger(IdleIdAnim, Random.Range(0, 2));
        }

        yield return null;
    }

    private void UpdateAim(Transform target)
    {
        // A target with PlayerTargetPosition is aimed at its bullet target point rather than its
        // root.
        var t = target.GetComponent<PlayerTargetPosition>();

        if (t)
        {
            target = t.GetTarget();
        }

        weapon.transform.LookAt(target);
    }

    public void AnimAttackCallback()
    {
        UpdateAim(targetToAim);

        if (isRange)
        {
            weapon.CallShoot();
        }

        // Clearing targetToAim releases the wait in AttackState, which then records Success and
        // restarts the cooldown.
        this.targetToAim = null;
        this.isRange = false;
    }
}
