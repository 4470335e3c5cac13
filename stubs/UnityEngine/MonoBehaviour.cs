// Part of the stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages, Invoke, coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        // Engine state, not copied by Instantiate.
        internal GameObject go;
        internal bool awoken;
        internal bool started;
        internal bool enabledState;
        internal bool pending;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return (object)go == null ? null : go.transform; }
        }

        public override string name
        {
            get { return (object)go == null ? "" : go.name; }
            set
            {
                if ((object)go != null)
                {
                    go.name = value;
                }
            }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag != value)
                {
                    enabledFlag = value;
                    Engine.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledState; }
        }
    }

    // Unity allows `new` of a MonoBehaviour (with a warning): such an object has no GameObject and gets no messages.
    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.IsInvoking(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = null;
            System.Reflection.MethodInfo m = Engine.FindMessage(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            try
            {
                routine = (IEnumerator)m.Invoke(this, null);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Engine.LogException(e.InnerException);
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
            {
                Coroutines.Stop(this, routine, null, false);
            }
        }

        // Stops only coroutines started with StartCoroutine(string), as in Unity.
        public void StopCoroutine(string methodName)
        {
            if (methodName != null)
            {
                Coroutines.Stop(this, null, methodName, false);
            }
        }

        public void StopAllCoroutines()
        {
            Coroutines.Stop(this, null, null, true);
        }
    }
}
