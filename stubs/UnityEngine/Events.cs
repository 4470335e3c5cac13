// Part of the stand-in for the Unity engine: UnityEngine.Events (UnityEvent and UnityAction).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Instantiate gives each copy its own listener list; a listener that is a method of an object inside
        // the copied tree is bound to that object's copy (as Unity does for listeners set in the editor).
        internal abstract UnityEventBase CopyFor(Dictionary<object, object> map);

        internal static List<T> CopyCalls<T>(List<T> calls, Dictionary<object, object> map) where T : Delegate
        {
            List<T> copy = new List<T>();
            foreach (T call in calls)
            {
                object target;
                if (call.Target is Object && map.TryGetValue(call.Target, out target))
                {
                    copy.Add((T)Delegate.CreateDelegate(typeof(T), target, call.Method));
                }
                else
                {
                    copy.Add(call);
                }
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        // An exception in a listener is logged and the next listener runs.
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
            }
        }

        internal override UnityEventBase CopyFor(Dictionary<object, object> map)
        {
            UnityEvent copy = (UnityEvent)MemberwiseClone();
            copy.calls = CopyCalls(calls, map);
            return copy;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                try
                {
                    call(arg0);
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
            }
        }

        internal override UnityEventBase CopyFor(Dictionary<object, object> map)
        {
            UnityEvent<T0> copy = (UnityEvent<T0>)MemberwiseClone();
            copy.calls = CopyCalls(calls, map);
            return copy;
        }
    }
}
