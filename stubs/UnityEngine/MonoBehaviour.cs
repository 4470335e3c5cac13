// Part of the stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages, Invoke, coroutines).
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
            Engine.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvoke(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
            {
                Coroutines.Stop(this, routine, false);
            }
        }

        // Stops only coroutines started with StartCoroutine(string), as in Unity; the stand-in has no such start, so it stops none.
        public void StopCoroutine(string methodName)
        {
        }

        public void StopAllCoroutines()
        {
            Coroutines.Stop(this, null, true);
        }
    }
}
