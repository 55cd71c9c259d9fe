// Replacement for the AnimatorStateMachineUtil code that the enemies name, written from its callers:
// each frame it calls the methods of its object's scripts that are marked with the Animator's
// current state.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class AnimatorStateMachineUtil : MonoBehaviour
{
    /// <summary>Marks a method to call every frame while the Animator is in the state of this full path.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class StateUpdateMethod : Attribute
    {
        public readonly string state;

        public StateUpdateMethod(string state) { this.state = state; }
    }

    private Animator _animator;
    private readonly Dictionary<int, List<Action>> _updateMethods = new Dictionary<int, List<Action>>();

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (StateUpdateMethod attribute in method.GetCustomAttributes<StateUpdateMethod>())
                {
                    int hash = Animator.StringToHash(attribute.state);
                    if (!_updateMethods.ContainsKey(hash)) _updateMethods[hash] = new List<Action>();
                    _updateMethods[hash].Add((Action)method.CreateDelegate(typeof(Action), behaviour));
                }
            }
        }
    }

    private void Update()
    {
        if (_updateMethods.TryGetValue(_animator.GetCurrentAnimatorStateInfo(0).fullPathHash, out List<Action> methods))
        {
            foreach (Action method in methods) method();
        }
    }
}
