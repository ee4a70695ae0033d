// Stand-in for NGUI: EventDelegate (callbacks bound to a delegate or to a method name on a MonoBehaviour).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// Holds a callback either as a delegate or as a method found by name on a MonoBehaviour target,
/// with one Parameter slot per method argument for the caller to fill after Set. Execute runs the
/// delegate or invokes the bound method with those values and rethrows what the method throws. The
/// Add helpers skip a callback already in the list. Executing a list copes with callbacks that
/// change the list while it runs, and drops one-shot entries after their call.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public Type expectedType = typeof(void);
        object mValue;

        public object value
        {
            get { return mValue ?? (object)obj; }
            set { mValue = value; }
        }
    }

    [SerializeField] internal bool oneShot;
    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;
    MethodInfo mMethod;
    Callback mCallback;

    public EventDelegate() { }
    internal EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public Parameter[] parameters { get { return mParameters; } }

    public void Set(MonoBehaviour target, string methodName)
    {
        mCallback = null;
        mTarget = target;
        mMethodName = methodName;
        mMethod = null;
        mParameters = null;
        if (!Bind())
        {
            if (target != null) Debug.LogError("EventDelegate: " + target.GetType() + " has no method " + methodName);
            return;
        }
        ParameterInfo[] info = mMethod.GetParameters();
        mParameters = new Parameter[info.Length];
        for (int i = 0; i < info.Length; i++) mParameters[i] = new Parameter { expectedType = info[i].ParameterType };
    }

    // Finds the named method (private ones and those of base classes too) on the target.
    bool Bind()
    {
        if (mMethod != null) return true;
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(flags))
                if (m.Name == mMethodName) { mMethod = m; break; }
        return mMethod != null;
    }

    bool Same(Callback call)
    {
        return mCallback != null && mCallback == call;
    }

    bool Same(EventDelegate other)
    {
        if (other == null) return false;
        if (mCallback != null || other.mCallback != null) return mCallback == other.mCallback;
        return ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName;
    }

    // As NGUI: two delegates are equal when they call the same method on the same target.
    public override bool Equals(object obj) { return Same(obj as EventDelegate); }

    public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

    public bool Execute()
    {
        if (mCallback != null)
        {
            if (mCallback.Target is UnityEngine.Object owner && owner == null) return false;
            mCallback();
            return true;
        }
        if (mTarget == null || !Bind()) return false;
        object[] args = null;
        if (mParameters != null && mParameters.Length > 0)
        {
            args = new object[mParameters.Length];
            for (int i = 0; i < args.Length; i++) args[i] = mParameters[i] != null ? mParameters[i].value : null;
        }
        try
        {
            mMethod.Invoke(mMethod.IsStatic ? null : mTarget, args);
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        return true;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate ed in list)
            if (ed != null && ed.Same(callback)) return ed;
        EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    internal static void Add(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null || del == null) return;
        foreach (EventDelegate ed in list)
            if (ed != null && ed.Same(del)) return;
        list.Add(del);
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        list.Clear();
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Same(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            // Null entries are removed here, whereas NGUI's own loop steps past them and leaves
            // them in the list.
            if (del == null) { list.RemoveAt(i); continue; }
            del.Execute();
            if (i >= list.Count) break;
            if (list[i] != del) continue;
            if (del.oneShot) { list.RemoveAt(i); continue; }
            i++;
        }
    }
}
