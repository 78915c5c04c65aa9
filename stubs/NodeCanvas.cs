// Stand-in for NodeCanvas: a graph's blackboard of named variables, a behaviour tree's owner and the
// status that its tasks return. The trees themselves are not run; the host calls the tasks.
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public enum Status
    {
        Success,
        Running
    }

    public class Variable
    {
        public object value;
        public void SetValueBoxed(object newValue) => value = newValue;
    }

    public class Blackboard
    {
        public readonly Dictionary<string, Variable> variables = new();
    }

    public class Graph
    {
        public readonly Blackboard blackboard = new();
    }
}

namespace NodeCanvas.BehaviourTrees
{
    public class BehaviourTreeOwner : MonoBehaviour
    {
        public Graph behaviour;
    }
}
