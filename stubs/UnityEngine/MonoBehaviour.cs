// Stand-in for the Unity engine: UnityEngine.MonoBehaviour (Invoke by name, coroutines) and the message lookup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal Action update, lateUpdate;

        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => EngineHost.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => EngineHost.CancelInvoke(this, methodName);
        public bool IsInvoking() => EngineHost.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => EngineHost.IsInvoking(this, methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return EngineHost.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) => EngineHost.StopCoroutines(c => c.owner == this && c.routine == routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(string methodName) => EngineHost.StopCoroutines(c => c.owner == this && c.method == methodName);
        public void StopAllCoroutines() => EngineHost.StopCoroutines(c => c.owner == this);

        public static void print(object message) => Debug.Log(message);
    }

    // Messages are found by name on the script's own classes, private ones included, most derived first.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        // The method taking `args` parameters if there is one, else any taking at most one.
        internal static MethodInfo Find(Type type, string name, int args)
        {
            if (!cache.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
                cache[(type, name)] = found = list.ToArray();
            }
            return found.FirstOrDefault(m => m.GetParameters().Length == args) ?? found.FirstOrDefault();
        }

        // Calls the method, logging an exception as Unity does; an IEnumerator result runs as a coroutine.
        internal static void Call(MonoBehaviour target, MethodInfo m, object arg)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    args = new[] { arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible ? Convert.ChangeType(arg, pt)
                        : arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
                }
                if (m.Invoke(target, args) is IEnumerator routine) EngineHost.StartCoroutine(target, routine, m.Name);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static bool Send(MonoBehaviour target, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = Find(target.GetType(), name, withArg ? 1 : 0);
            if (m == null) return false;
            Call(target, m, arg);
            return true;
        }

        internal static Action Hook(MonoBehaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            if (m == null) return null;
            if (m.ReturnType == typeof(void) && m.GetParameters().Length == 0)
                return (Action)Delegate.CreateDelegate(typeof(Action), target, m);
            return () => Call(target, m, null);
        }
    }
}
