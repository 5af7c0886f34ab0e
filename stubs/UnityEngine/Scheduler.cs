// Stand-in for Unity's coroutine scheduler, Invoke, and simulated Time. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Simulated time: every frame is one audio block (1024 frames at 48000 Hz).</summary>
    public static class Time
    {
        internal const int BlockFrames = 1024, SampleRate = 48000;
        internal static double s_time;
        internal static int s_frame;
        public static float time => (float)s_time;
        /// <summary>
        /// deltaTime is fixed at 1024 / 48000 s, about 0.0213 s, in this stub. In Unity it is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => (float)BlockFrames / SampleRate;
    }

    internal static class Scheduler
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string name, double time)> s_invokes = new List<(MonoBehaviour, string, double)>();

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!Object.Alive(mb) || !mb.m_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, root = routine };
            co.stack.Push(routine);
            s_running.Add(co);
            Run(co);
            return co;
        }

        /// <summary>Runs the routine until it yields something to wait for, or ends.</summary>
        static void Run(Coroutine co)
        {
            co.wait = Wait.None;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); End(co, false); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { End(co, true); return; }
                    continue;
                }
                co.frame = Time.s_frame;
                switch (top.Current)
                {
                    case WaitForSeconds w: co.wait = Wait.Seconds; co.until = Time.s_time + w.m_seconds; return;
                    case WaitForEndOfFrame _: co.wait = Wait.EndOfFrame; return;
                    case AsyncOperation op: co.wait = Wait.Async; co.on = op; return;
                    case Coroutine c:
                        if (c.done) continue;
                        (c.waiters ??= new List<Coroutine>()).Add(co);
                        co.wait = Wait.Child;
                        return;
                    case CustomYieldInstruction y:
                        if (!y.keepWaiting) continue;
                        co.wait = Wait.Custom; co.on = y;
                        return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    default: co.wait = Wait.Frame; return;
                }
            }
        }

        static void End(Coroutine co, bool finished)
        {
            co.done = true;
            if (!finished || co.waiters == null) return;
            foreach (var w in co.waiters) if (!w.done && w.wait == Wait.Child) Run(w);
        }

        /// <summary>The frame's coroutine step: after Update, or (endOfFrame) after the audio step.</summary>
        internal static void Step(bool endOfFrame)
        {
            foreach (var co in s_running.ToArray())
            {
                if (co.done) continue;
                bool ready = endOfFrame ? co.wait == Wait.EndOfFrame : co.wait switch
                {
                    Wait.Frame => Time.s_frame > co.frame,
                    Wait.Seconds => Time.s_frame > co.frame && Time.s_time >= co.until - 1e-9,
                    Wait.Async => ((AsyncOperation)co.on).isDone,
                    Wait.Custom => !((CustomYieldInstruction)co.on).keepWaiting,
                    _ => false,
                };
                if (ready) Run(co);
            }
            s_running.RemoveAll(c => c.done);
        }

        internal static void Stop(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (var co in s_running) if (co.owner == (object)mb && co.root == routine) co.done = true;
        }
        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (var co in s_running) if (co.owner == (object)mb) co.done = true;
        }

        internal static void Invoke(MonoBehaviour mb, string name, float delay) => s_invokes.Add((mb, name, Time.s_time + delay));
        internal static void CancelInvokes(MonoBehaviour mb) => s_invokes.RemoveAll(i => i.mb == (object)mb);

        internal static void RunInvokes()
        {
            var due = s_invokes.FindAll(i => i.time <= Time.s_time + 1e-9);
            s_invokes.RemoveAll(i => i.time <= Time.s_time + 1e-9);
            foreach (var i in due)
            {
                if (!Object.Alive(i.mb)) continue;
                if (Engine.Method(i.mb.GetType(), i.name, out _) == null) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
                else Engine.Call(i.mb, i.name);
            }
        }

        internal static void Reset() { s_running.Clear(); s_invokes.Clear(); }
    }
}
