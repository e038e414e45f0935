// Stand-in for UnityEngine.MonoBehaviour and its coroutines (Coroutine, WaitForSeconds).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield, then once per frame as its yields allow.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (owner == null || !owner.activeInHierarchy)
            {
                Debug.Error("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
                routine.Stop();
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopAll(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Unity's WaitForSeconds derives from YieldInstruction; this one has no base class.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal bool done;
        private int steppedFrame;
        private double resumeAt;
        private WWW waitWww;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            running.Add(co);
            co.Step();
            return co;
        }

        internal void Stop()
        {
            done = true;
            running.Remove(this);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.owner == (object)owner)
                    co.Stop();
            }
        }

        internal static void Clear()
        {
            running.Clear();
        }

        private bool Ready()
        {
            if (waitWww != null)
                return waitWww.isDone;
            return Time.frameCount > steppedFrame && Time.now + 1e-6 >= resumeAt;
        }

        /// <summary>Resumes every coroutine whose wait is over (after Update, as in Unity).</summary>
        internal static void StepAll()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done)
                    continue;
                if (co.owner.destroyed || co.owner.owner == null || !co.owner.owner.activeInHierarchy)
                {
                    co.Stop();
                    continue;
                }
                if (co.Ready())
                    co.Step();
            }
        }

        private void Step()
        {
            waitWww = null;
            resumeAt = 0;
            bool moved;
            try
            {
                moved = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Exception(e);
                Stop();
                return;
            }
            if (!moved)
            {
                Stop();
                return;
            }
            object y = routine.Current;
            steppedFrame = Time.frameCount;
            // Only WaitForSeconds and WWW are waited on. Any other yielded value, a yielded
            // Coroutine included, just resumes on the next frame, whereas Unity waits for a
            // yielded Coroutine to finish.
            if (y is WaitForSeconds)
                resumeAt = Time.now + ((WaitForSeconds)y).seconds;
            else if (y is WWW)
                waitWww = (WWW)y;
        }
    }
}
