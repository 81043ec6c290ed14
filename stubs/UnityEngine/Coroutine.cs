// Stand-in for UnityEngine's coroutine types: Coroutine, YieldInstruction, WaitForSeconds, WaitForSecondsRealtime,
// WaitForFixedUpdate, CustomYieldInstruction and AsyncOperation, and the runner that resumes coroutines once a frame
// (and those waiting for a fixed step once each fixed step).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    // Waits `seconds` of scaled time (Time.time).
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Waits for the next fixed step (Time.fixedDeltaTime of scaled time each).
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // A yield instruction that is an enumerator: the coroutine waits while keepWaiting is true
    // (checked when yielded and then once a frame).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    // Waits `time` seconds of unscaled time (Time.realtimeSinceStartup).
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float waitTime;
        float waitUntil = -1f;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f) waitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < waitUntil;
                if (!wait) waitUntil = -1f;
                return wait;
            }
        }
    }

    // A running scene load (SceneManager.LoadSceneAsync). A coroutine yielding it waits until isDone.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal string sceneName;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;        // null: one frame; WaitForSeconds; WaitForFixedUpdate; Coroutine; AsyncOperation
        float resumeTime;
        int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop() { done = true; }

        bool Ready()
        {
            // A fixed wait resumes in the next fixed step, and nothing else does there; each step resumes a
            // coroutine once at most, as ResumeAll goes through the ones running when it starts.
            bool fixedWait = waitingFor is WaitForFixedUpdate;
            if (fixedWait != Coroutines.inFixedStep) return false;
            if (fixedWait) return true;
            if (Time.frameCount <= yieldFrame) return false;
            if (waitingFor is WaitForSeconds) return Time.time >= resumeTime;
            Coroutine c = waitingFor as Coroutine;
            if (c != null) return c.done;
            AsyncOperation op = waitingFor as AsyncOperation;
            if (op != null) return op.isDone;
            return true;
        }

        // Runs until the next yield that has to wait (or the end).
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done) return; // stopped from inside
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                object y = top.Current;
                yieldFrame = Time.frameCount;
                waitingFor = null;
                IEnumerator nested = y as IEnumerator;
                if (nested != null) { stack.Push(nested); continue; }
                Coroutine c = y as Coroutine;
                if (c != null)
                {
                    if (c.done) continue;
                    waitingFor = c;
                    return;
                }
                AsyncOperation op = y as AsyncOperation;
                if (op != null)
                {
                    if (op.isDone) continue;
                    waitingFor = op;
                    return;
                }
                if (y is WaitForFixedUpdate)
                {
                    waitingFor = y;
                    return;
                }
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null)
                {
                    waitingFor = w;
                    resumeTime = Time.time + w.seconds;
                }
                return;
            }
        }

        internal bool ResumeIfReady()
        {
            if (done) return false;
            if (!Ready()) return false;
            Step();
            return true;
        }
    }

    internal static class Coroutines
    {
        static List<Coroutine> running = new List<Coroutine>();
        static float fixedTimeDue;
        internal static bool inFixedStep;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            c.Step();
            if (!c.done) running.Add(c);
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running)
                if (c.owner == (object)owner) c.done = true;
        }

        // Once a frame, after Update, and once each fixed step (RunFixedSteps).
        internal static void ResumeAll()
        {
            Coroutine[] now = running.ToArray();
            foreach (Coroutine c in now) c.ResumeIfReady();
            running.RemoveAll(c => c.done);
        }

        // Once a frame, before Update: the fixed steps that this frame's scaled time holds.
        internal static void RunFixedSteps()
        {
            fixedTimeDue += Time.deltaTime;
            while (fixedTimeDue >= Time.fixedDeltaTime)
            {
                fixedTimeDue -= Time.fixedDeltaTime;
                inFixedStep = true;
                ResumeAll();
                inFixedStep = false;
            }
        }

        internal static void Clear() { running = new List<Coroutine>(); fixedTimeDue = 0f; }
    }
}
