// Stand-in for Unity's MonoBehaviour and its frame loop: Start before the first frame, coroutines and
// InvokeRepeating counted in game time (Time.timeScale), run by EngineLoop.Run. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal void CallByName(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) method.Invoke(this, null);
        }

        /// <summary>
        /// Runs the coroutine to its first yield at once; the loop resumes it when its wait is over
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            EngineLoop.Routine entry = new EngineLoop.Routine { Owner = this, Body = routine };
            EngineLoop.Routines.Add(entry);
            EngineLoop.Resume(entry);
        }

        public void StopAllCoroutines() { EngineLoop.Routines.RemoveAll(r => ReferenceEquals(r.Owner, this)); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.Invokes.Add(new EngineLoop.Invoke { Owner = this, MethodName = methodName, Due = EngineLoop.Now + time, Rate = repeatRate });
        }

        public void CancelInvoke() { EngineLoop.Invokes.RemoveAll(i => ReferenceEquals(i.Owner, this)); }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    /// <summary>
    /// The host's loop: pending Start methods, then frames of a fixed length
    /// </summary>
    public static class EngineLoop
    {
        public const float FrameLength = 0.02f;

        internal class Routine { public MonoBehaviour Owner; public IEnumerator Body; public double Due; }

        internal class Invoke { public MonoBehaviour Owner; public string MethodName; public double Due; public float Rate; }

        internal static readonly List<MonoBehaviour> PendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Routine> Routines = new List<Routine>();
        internal static readonly List<Invoke> Invokes = new List<Invoke>();
        // Game time in seconds; double, so that a time scale of 0.00001 still moves it
        internal static double Now;

        /// <summary>
        /// Runs the engine for this many seconds of real time
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameLength);
            CallPendingStarts();
            for (int frame = 0; frame < frames; frame++)
            {
                Time.deltaTime = FrameLength * Time.timeScale;
                Now += Time.deltaTime;
                foreach (Invoke invoke in Invokes.ToArray())
                {
                    if (Invokes.Contains(invoke) && invoke.Owner != null && Now >= invoke.Due)
                    {
                        invoke.Due += invoke.Rate;
                        invoke.Owner.CallByName(invoke.MethodName);
                    }
                }
                foreach (Routine routine in Routines.ToArray())
                {
                    if (Routines.Contains(routine) && Now >= routine.Due) Resume(routine);
                }
                CallPendingStarts();
            }
        }

        internal static void Resume(Routine routine)
        {
            if (routine.Owner == null || !routine.Body.MoveNext())
            {
                Routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.Body.Current as WaitForSeconds;
            routine.Due = Now + (wait != null ? wait.Seconds : 0);
        }

        private static void CallPendingStarts()
        {
            PendingStarts.RemoveAll(b => b == null);
            foreach (MonoBehaviour behaviour in PendingStarts.Where(b => b.gameObject.activeInHierarchy).ToArray())
            {
                PendingStarts.Remove(behaviour);
                behaviour.CallByName("Start");
            }
        }
    }
}
