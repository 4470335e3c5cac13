// Part of the stand-in for the Unity engine: coroutines and the things they yield on (all on the one engine clock).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Unlike Unity, where this counts unscaled real time and is a CustomYieldInstruction, the stub
    /// measures this wait on the same engine clock as WaitForSeconds.
    /// </summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    // Yielded as a nested IEnumerator: waits a frame at a time while keepWaiting.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Only isDone exists here; Unity's AsyncOperation also reports progress, priority and
    /// allowSceneActivation and raises a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public bool isDone
        {
            get { return done; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int waitFrame;
        internal double waitTime;
        internal object waitOn;

        internal Coroutine()
        {
        }
    }

    static class Coroutines
    {
        internal static List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if ((object)owner.gameObject == null || !owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            c.stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine, bool all)
        {
            foreach (Coroutine c in running)
            {
                if (ReferenceEquals(c.owner, owner) && (all || (routine != null && ReferenceEquals(c.routine, routine))))
                {
                    c.done = true;
                }
            }
        }

        internal static void StopAll(Component owner)
        {
            foreach (Coroutine c in running)
            {
                if (ReferenceEquals(c.owner, owner))
                {
                    c.done = true;
                }
            }
        }

        // Runs the coroutine up to its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        ResumeWaiters(c);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                c.waitFrame = Engine.frame + 1;
                c.waitTime = 0;
                c.waitOn = null;
                if (y is WaitForSeconds)
                {
                    c.waitTime = Engine.clock + ((WaitForSeconds)y).seconds;
                }
                else if (y is WaitForSecondsRealtime)
                {
                    c.waitTime = Engine.clock + ((WaitForSecondsRealtime)y).seconds;
                }
                else if (y is Coroutine || y is AsyncOperation)
                {
                    c.waitFrame = 0;
                    c.waitOn = y;
                }
                else if (y is IEnumerator)
                {
                    c.stack.Push((IEnumerator)y);
                    continue;
                }
                return;
            }
        }

        // A coroutine that yielded this one goes on at once when it ends (as in Unity).
        static void ResumeWaiters(Coroutine finished)
        {
            foreach (Coroutine w in running.ToArray())
            {
                if (!w.done && ReferenceEquals(w.waitOn, finished) && !w.owner.destroyed && w.owner.gameObject.activeInHierarchy)
                {
                    Step(w);
                }
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitOn is Coroutine)
            {
                return ((Coroutine)c.waitOn).done;
            }
            if (c.waitOn is AsyncOperation)
            {
                return ((AsyncOperation)c.waitOn).done;
            }
            return Engine.frame >= c.waitFrame && Engine.Reached(c.waitTime);
        }

        // One frame's pass, in start order; coroutines of inactive or destroyed owners stop.
        internal static void Run()
        {
            Coroutine[] now = running.ToArray();
            foreach (Coroutine c in now)
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if (Ready(c))
                {
                    Step(c);
                }
            }
            running.RemoveAll(IsDone);
        }

        static bool IsDone(Coroutine c)
        {
            return c.done;
        }
    }

    // A real HTTP GET, run in the background; yield it to wait until done.
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        string body = "";

        public WWW(string url)
        {
            ThreadPool.QueueUserWorkItem(Fetch, url);
        }

        void Fetch(object url)
        {
            try
            {
                HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, (string)url));
                using (StreamReader reader = new StreamReader(response.Content.ReadAsStream()))
                {
                    body = reader.ReadToEnd();
                }
            }
            catch (Exception)
            {
            }
            done = true;
        }

        public bool isDone
        {
            get { return done; }
        }

        /// <summary>
        /// A failed request leaves text empty, and nothing else about the response is exposed;
        /// Unity's WWW also offers error, bytes and responseHeaders.
        /// </summary>
        public string text
        {
            get { return done ? body : ""; }
        }

        public override bool keepWaiting
        {
            get { return !done; }
        }
    }
}
