// Stand-in for the Unity engine: UnityEngine.Object (identity, null test of destroyed objects, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object other) => (other == null || other is Object) && Same(this, other as Object);

        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;

        // As in Unity: a destroyed object equals null.
        static bool Same(Object a, Object b)
        {
            if ((object)a == null) return !Alive(b);
            if ((object)b == null) return !Alive(a);
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public static implicit operator bool(Object o) => Alive(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (Alive(obj)) EngineHost.ScheduleDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // For an object below the root, the stub keeps its whole root tree; Unity instead
            // warns that only root objects can be kept.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static Object FindObjectOfType(Type type) => Found(type, false).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)Found(typeof(T), false).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) => Found(type, false).ToArray();
        public static Object[] FindObjectsOfType(Type type, bool includeInactive) => Found(type, includeInactive).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => Found(typeof(T), false).Cast<T>().ToArray();

        // Scene objects in creation order: GameObjects, then components.
        static IEnumerable<Object> Found(Type type, bool inactive)
        {
            foreach (GameObject go in EngineHost.objects.ToArray())
                if (!go.destroyed && type.IsInstanceOfType(go) && (inactive || go.activeInHierarchy)) yield return go;
            foreach (Component c in EngineHost.components.ToArray())
                if (!c.destroyed && type.IsInstanceOfType(c) && (inactive || c.gameObject.activeInHierarchy)) yield return c;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        // Deep copy of the hierarchy as a new root object where the original is; references into the
        // copied hierarchy point to the copies.
        public static Object Instantiate(Object original)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Unity can also clone other objects, such as materials; this stub throws for anything
            // that is neither a GameObject nor a component.
            if (src == null) throw new ArgumentException("Cannot instantiate " + original.GetType().Name);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copies = new List<(Component from, Component to)>();
            GameObject root = CopyTree(src, map, copies);
            root.name = src.name + "(Clone)";
            foreach (var (from, to) in copies) CopyFields(from, to, map, true, 0);
            root.transform.position = src.transform.position;
            root.transform.rotation = src.transform.rotation;
            EngineHost.RefreshTree(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> copies)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.active = src.active;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLocal(src.transform);
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                go.Attach(n);
                map[c] = n;
                copies.Add((c, n));
            }
            foreach (Transform child in src.transform.children.ToArray())
            {
                GameObject cc = CopyTree(child.gameObject, map, copies);
                cc.transform.parentT = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // A component copies what Unity serializes (engine components: all their state); nested objects copy every field.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, bool component, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (component && (f.IsInitOnly || (t.Assembly != typeof(Object).Assembly
                        && (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))))))
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null on the copy; Unity's serializer gives a field of a
            // [Serializable] class a new instance instead.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            // Unity does not serialize delegates; here the copy gets the delegate, and each part
            // aimed at an object of the copied tree is re-aimed at its copy.
            if (v is Delegate d) return Rebind(d, map);
            if (depth > 7) return v;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                if (!t.GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) list.Add(CopyValue(e, map, depth + 1));
                return list;
            }
            if ((t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly) && !t.FullName.StartsWith("System."))
            {
                object copy = memberwiseClone.Invoke(v, null);
                CopyFields(v, copy, map, false, depth + 1);
                return copy;
            }
            // Any other reference, such as a dictionary or a class without [Serializable], is
            // shared by original and copy. Unity does not serialize such fields, so its copy keeps
            // the field's initial value.
            return v;
        }

        static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate[] parts = d.GetInvocationList();
            if (!parts.Any(p => p.Target is Object o && map.ContainsKey(o))) return d;
            return Delegate.Combine(parts.Select(p => p.Target is Object o && map.TryGetValue(o, out Object n)
                ? Delegate.CreateDelegate(p.GetType(), n, p.Method) : p).ToArray());
        }
    }
}
