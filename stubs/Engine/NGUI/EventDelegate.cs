// Stand-in for NGUI's EventDelegate: a callback, or a target component and method name wired in the inspector (run by reflection).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;

    [NonSerialized] Callback mCallback;
    [NonSerialized] bool mRaw;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public bool isValid
    {
        get
        {
            if (mRaw) return mCallback != null;
            return mTarget != null && !string.IsNullOrEmpty(mMethodName);
        }
    }

    public void Set(Callback call)
    {
        Clear();
        if (call == null) return;
        mCallback = call;
        mTarget = call.Target as MonoBehaviour;
        mRaw = ReferenceEquals(mTarget, null);
        mMethodName = call.Method.Name;
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        Clear();
        mTarget = target;
        mMethodName = methodName;
    }

    public void Clear()
    {
        mTarget = null; mMethodName = null; mCallback = null; mRaw = false;
    }

    // The method of that name without parameters, else the first one of that name.
    MethodInfo FindMethod()
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        MethodInfo found = null;
        for (Type t = mTarget.GetType(); t != null && found == null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
            {
                if (m.Name != mMethodName) continue;
                if (m.GetParameters().Length == 0) return m;
                if (found == null) found = m;
            }
        }
        return found;
    }

    public bool Execute()
    {
        if (!isValid) return false;
        if (mCallback != null) { mCallback(); return true; }
        MethodInfo method = FindMethod();
        if (method == null)
        {
            Debug.LogError("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType().Name);
            return false;
        }
        ParameterInfo[] ps = method.GetParameters();
        object[] args = null;
        if (ps.Length > 0)
        {
            args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                // This stub has no stored parameters: each argument is its type's default (0,
                // false, null), where NGUI passes the values set on the delegate's parameters.
                args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
            }
        }
        method.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, args, null);
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        Callback cb = obj as Callback;
        if (cb != null)
        {
            if (mCallback != null && mCallback.Equals(cb)) return true;
            MonoBehaviour mb = cb.Target as MonoBehaviour;
            return !mRaw && !ReferenceEquals(mb, null) && ReferenceEquals(mTarget, mb) && mMethodName == cb.Method.Name;
        }
        EventDelegate del = obj as EventDelegate;
        if (del != null)
        {
            if (ReferenceEquals(del, this)) return true;
            if (mRaw || del.mRaw) return mRaw && del.mRaw && Equals(mCallback, del.mCallback);
            return ReferenceEquals(mTarget, del.mTarget) && mMethodName == del.mMethodName;
        }
        return false;
    }

    public override int GetHashCode() { return 0; }

    public override string ToString()
    {
        if (mRaw) return mMethodName;
        return (mTarget != null ? mTarget.GetType().Name : "null") + "/" + mMethodName;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            // Null entries are removed here, while NGUI's loop steps over them; this stub also has
            // no one-shot delegates to drop after running.
            if (del == null) { list.RemoveAt(i); continue; }
            try { del.Execute(); }
            catch (Exception ex) { Debug.LogError(ex.ToString()); }
            if (i >= list.Count) break;
            if (list[i] != del) continue;
            ++i;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null) return false;
        foreach (EventDelegate del in list) if (del != null && del.isValid) return true;
        return false;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
}
