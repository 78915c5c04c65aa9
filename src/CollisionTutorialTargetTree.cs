/*
 * Turns a raycast hit on this target into behaviour tree blackboard flags. A head hit sets the
 * death flag, and a body hit sets the hit flag. Once death is set, neither flag changes.
 */
using System;
using System.Linq;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using UnityEngine;

public class CollisionTutorialTargetTree : MonoBehaviour
{
    [SerializeField] private BehaviourTreeOwner treeOwner;
    [SerializeField] private Collider[] head;
    [SerializeField] private Collider[] body;
    [SerializeField] private string nameVariableHit;
    [SerializeField] private string nameVariableDeath;

    public void OnHit(RaycastHit hit)
    {
        var currentTree = treeOwner.behaviour;
        var variables = currentTree.blackboard.variables;

        // The death variable must hold a bool for this cast to succeed.
        var death = (bool)variables[nameVariableDeath].value;

        if (head.Contains(hit.collider))
        {
            if (!death)
                variables[nameVariableDeath].SetValueBoxed(true);
        }
        else if (body.Contains(hit.collider) && !death)
        {
            variables[nameVariableHit].SetValueBoxed(true);
        }
    }
}
