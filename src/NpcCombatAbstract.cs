/*
 * Base for NPC combat behaviours that return NodeCanvas Status values, so tree tasks can drive
 * attack, aggression and cooldown on any subclass.
 */
using NodeCanvas.Framework;
using UnityEngine;

public abstract class NpcCombatAbstract : MonoBehaviour
{
    [SerializeField] private bool isAggressiveMode = false;

    protected bool IsAggressiveMode
    {
        get => isAggressiveMode;
        set => isAggressiveMode = value;
    }

    public abstract Status Attack(GameObject target, bool isRange);
    public abstract Status Aggressive();
    public abstract Status GetAttackStatus();

    public Status SetAggressive(bool isEnable)
    {
        IsAggressiveMode = isEnable;
        return Status.Success;
    }

    /// <summary>
    /// The default does nothing and succeeds; subclasses that count cooldowns override it to
    /// advance their timers.
    /// </summary>
    public virtual Status UpdateTime()
    {
        return Status.Success;
    }

    public abstract Status ResetCooldown();
}
