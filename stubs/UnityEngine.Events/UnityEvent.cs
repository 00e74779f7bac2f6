// Stand-in for UnityEngine.Events (UnityAction, UnityEvent; plain replacement of the Unity engine, see README).
// Listeners added in code are runtime listeners: a clone of a component gets its own empty event.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call ?? throw new ArgumentNullException(nameof(call)));
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                if (EventCalls.AllowInvoke(call))
                {
                    call();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call ?? throw new ArgumentNullException(nameof(call)));
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                if (EventCalls.AllowInvoke(call))
                {
                    call(arg0);
                }
            }
        }
    }

    internal static class EventCalls
    {
        // As in the engine, a listener whose target is a destroyed Object is skipped.
        internal static bool AllowInvoke(Delegate call)
        {
            return !(call.Target is Object o) || o != null;
        }
    }
}
