// Stand-in for the Unity engine: coroutine stepping and MonoBehaviour.Invoke scheduling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scheduler
    {
        private sealed class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string name;
            internal double due;
            internal float rate;
            internal int frame;
        }

        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        private static bool s_InEndOfFrame;
        private const double Epsilon = 1e-5;

        // ---- coroutines ----

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (owner.IsDead || (object)owner.m_GameObject == null || !owner.m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static Coroutine Start(MonoBehaviour owner, string methodName, object value, bool withValue)
        {
            MethodInfo m = Engine.FindMethod(owner.GetType(), methodName, withValue ? 1 : 0);
            if (m == null && !withValue) m = Engine.FindMethod(owner.GetType(), methodName, 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)(m.GetParameters().Length == 0 ? Engine.Call(owner, m) : Engine.Call(owner, m, value));
            return routine == null ? null : Start(owner, routine);
        }

        // Runs the coroutine until its next yield and records what it waits for.
        private static void Step(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.LogException(e, co.m_Owner.GetType().Name + " coroutine");
                    co.m_Done = true;
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        co.m_Done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_WaitFrame = Engine.ScheduleFrame;
                if (y is WaitForSeconds w) co.m_WaitUntil = Time.s_Time + w.m_Seconds;
                if (y is WaitForEndOfFrame) co.m_WaitFrame = s_InEndOfFrame ? Time.s_FrameCount + 1 : Time.s_FrameCount;
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame && Time.s_FrameCount >= co.m_WaitFrame;
            if (endOfFrame || Time.s_FrameCount <= co.m_WaitFrame) return false;
            if (w is WaitForSeconds) return Time.s_Time + Epsilon >= co.m_WaitUntil;
            if (w is Coroutine other) return other.m_Done;
            if (w is WWW www) return www.isDone;
            if (w is AsyncOperation op) return op.isDone;
            // Any other yielded object, WaitForFixedUpdate included, resumes on the next frame
            // here, unlike Unity, which resumes after the next FixedUpdate.
            return true;
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            s_InEndOfFrame = endOfFrame;
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.IsDead || !co.m_Owner.m_GameObject.IsLive)
                {
                    co.m_Done = true;
                    continue;
                }
                if (Ready(co, endOfFrame)) Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_InEndOfFrame = false;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
                if (ReferenceEquals(co.m_Owner, owner)) co.m_Done = true;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            s_Invokes.Add(new PendingInvoke
            {
                owner = owner,
                name = name,
                due = Time.s_Time + Math.Max(0f, time),
                rate = rate,
                frame = Engine.ScheduleFrame,
            });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (PendingInvoke i in s_Invokes)
                if (ReferenceEquals(i.owner, owner) && i.name == name) return true;
            return false;
        }

        internal static void RunInvokes()
        {
            var due = new List<PendingInvoke>();
            foreach (PendingInvoke i in s_Invokes)
                if (Time.s_FrameCount > i.frame && Time.s_Time + Epsilon >= i.due) due.Add(i);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (PendingInvoke i in due)
            {
                if (!s_Invokes.Contains(i)) continue;
                if (i.owner.IsDead)
                {
                    s_Invokes.Remove(i);
                    continue;
                }
                if (i.rate >= 0f)
                {
                    i.due += i.rate;
                    i.frame = Time.s_FrameCount;
                }
                else s_Invokes.Remove(i);
                MethodInfo m = Engine.FindMethod(i.owner.GetType(), i.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
                else Engine.Call(i.owner, m);
            }
        }

        // The behaviour is gone: its coroutines stop and its pending invokes are dropped.
        internal static void Forget(MonoBehaviour owner)
        {
            StopCoroutines(owner);
            CancelInvoke(owner, null);
        }

        internal static void Clear()
        {
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_InEndOfFrame = false;
        }
    }
}
