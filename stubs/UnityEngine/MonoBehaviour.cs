// Stand-in for the engine's script base class, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledCalled, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();
        internal readonly List<Engine.Invocation> invokes = new List<Engine.Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine) => Run(routine, null);
        public Coroutine StartCoroutine(string method) => Run((IEnumerator)Engine.Call(this, method), method);
        public Coroutine StartCoroutine(string method, object value) => Run((IEnumerator)Engine.Call(this, method, value), method);
        Coroutine Run(IEnumerator routine, string method)
        {
            var c = new Coroutine(this, routine, method);
            routines.Add(c);
            Engine.Advance(c);
            return c;
        }
        public void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }
        public void StopCoroutine(IEnumerator e) { foreach (var c in routines) if (c.Has(e)) c.done = true; }
        /// <summary>As in the engine, stops only the coroutines started by this method name.</summary>
        public void StopCoroutine(string method) { foreach (var c in routines) if (c.method == method) c.done = true; }
        public void StopAllCoroutines() { foreach (var c in routines) c.done = true; }

        public void Invoke(string method, float time) { invokes.Add(new Engine.Invocation { method = method, at = Time.time + time, rate = -1 }); }
        public void InvokeRepeating(string method, float time, float rate) { invokes.Add(new Engine.Invocation { method = method, at = Time.time + time, rate = rate }); }
        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string method) { invokes.RemoveAll(i => i.method == method); }
        public bool IsInvoking() => invokes.Count > 0;
        public bool IsInvoking(string method) => invokes.Exists(i => i.method == method);

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string method;
        internal object wait;
        internal float until;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator e, string method)
        {
            this.owner = owner;
            if (e != null) stack.Push(e); else done = true;
            this.method = method;
        }
        internal bool Has(IEnumerator e) => stack.Contains(e);
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float end;
        public WaitForSecondsRealtime(float time) { end = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < end;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
}
