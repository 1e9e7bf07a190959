// This file stands in for the Unity engine's player loop: frames, messages, coroutines, invokes, destroys, scene loads and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The frame loop the host drives: Step() runs one frame of 1/60 s.</summary>
    public static partial class Engine
    {
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static List<Component> deferred;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool inFrame;

        /// <summary>Every line the game writes on the console (logs, sounds, movies, scene loads).</summary>
        public static event Action<string> Printed;
        public static void Print(string line) { Console.WriteLine(line); Printed?.Invoke(line); }

        public static IReadOnlyList<GameObject> Objects { get { return objects.ToList(); } }
        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>Runs the build with Awake held back until it is done, as a scene load does.</summary>
        public static void Build(Action build)
        {
            bool outer = deferred == null;
            if (outer) deferred = new List<Component>();
            try { build(); }
            finally
            {
                if (outer)
                {
                    List<Component> list = deferred;
                    deferred = null;
                    foreach (Component c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) Activate(c);
                }
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToList()) Activate(c);
            foreach (Transform child in go.transform) if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Activate(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (deferred != null) { if (!deferred.Contains(c)) deferred.Add(c); return; }
            c.OnActivated();
            if (c.awoken) return;
            c.awoken = true;
            // Only Awake is sent: Unity would follow it with OnEnable for an enabled script, and
            // this loop sends OnEnable at no later activation either.
            if (c is MonoBehaviour) Send(c, "Awake");
        }

        static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return messages[(type, name)] = found;
        }

        internal static void Send(Component c, string name, object arg = null)
        {
            MethodInfo m = Message(c.GetType(), name);
            if (m == null) return;
            // Unity runs a Start or other message declared as IEnumerator as a coroutine; here the
            // returned enumerator is dropped, so such a body never runs.
            Call(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }));
        }

        internal static void SendToObject(GameObject go, string name, object arg = null)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Send(mb, name, arg);
        }

        static void Call(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Running()) if (mb.isActiveAndEnabled && mb.started) Send(mb, message);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds / FrameTime - 0.001f); i > 0; i--) Step();
        }

        public static void Step()
        {
            inFrame = true;
            Time.Advance(FrameTime);
            Input.NextFrame();
            foreach (MonoBehaviour mb in Running())
                if (mb.isActiveAndEnabled && mb.awoken && !mb.started) { mb.started = true; Send(mb, "Start"); }
            // FixedUpdate and the physics step run exactly once per Step at Time.fixedDeltaTime,
            // while each frame is FrameTime long; Unity instead runs as many fixed steps per frame
            // as the elapsed time needs, possibly none.
            Each("FixedUpdate");
            Physics2D.Step(Time.fixedDeltaTime);
            Mouse.Step();
            Each("Update");
            RunInvokes();
            RunCoroutines(false);
            Each("LateUpdate");
            RunCoroutines(true);
            inFrame = false;
            FlushDestroys();
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void ScheduleDestroy(Object obj) { if (!toDestroy.Contains(obj)) toDestroy.Add(obj); if (!inFrame) FlushDestroys(); }

        static void FlushDestroys()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Component c && !(c is Transform)) { c.gameObject.components.Remove(c); c.destroyed = true; }
                else obj.destroyed = true;
            }
        }

        /// <summary>
        /// Scripts on a destroyed object get no OnDisable or OnDestroy here, unlike Unity.
        /// </summary>
        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
        }

        internal static void DestroyScene(bool keptToo)
        {
            foreach (GameObject go in objects.ToList()) if (go.transform.parent == null && (keptToo || !go.kept)) DestroyNow(go);
        }

        /// <summary>For tests: drops every object, coroutine, invoke, input and the clock.</summary>
        public static void Reset()
        {
            DestroyScene(true);
            toDestroy.Clear(); coroutines.Clear(); invokes.Clear();
            deferred = null; inFrame = false;
            Time.Reset(); Input.Reset(); Mouse.Reset(); Physics2D.Reset();
            SceneManagement.SceneManager.Reset();
        }

        // Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner) { foreach (Coroutine co in coroutines) if (co.owner == owner) co.done = true; }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if ((co.wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (co.wait is WaitForSeconds w && Time.time < co.resumeAt - 0.0001f) continue;
                if (co.wait is Coroutine inner && !inner.done) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine co)
        {
            while (!co.done && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more = false;
                Call(() => more = top.MoveNext());
                if (!more) { co.stack.Pop(); co.wait = null; continue; }
                co.wait = top.Current;
                if (co.wait is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
        }

        // Invokes
        class Invocation { public MonoBehaviour owner; public string method; public float at; }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + delay });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (Object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.Where(i => Time.time >= i.at - 0.0001f).ToList())
            {
                if (!invokes.Remove(inv) || inv.owner == null || !inv.owner.gameObject.activeInHierarchy) continue;
                MethodInfo m = inv.owner.GetType().GetMethod(inv.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m == null) { Debug.LogError("Invoke: no method " + inv.method); continue; }
                Call(() => m.Invoke(inv.owner, null));
            }
        }
    }

    /// <summary>Instantiate: clones a hierarchy, copying serialized fields as Unity does.</summary>
    static class Cloner
    {
        internal static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Instantiate: not a GameObject or Component");
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Engine.Build(() =>
            {
                copy = CopyObject(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, c.GetType(), map);
                copy.name = source.name + "(Clone)";
                copy.transform.localPosition = source.transform.position;
                copy.transform.localEulerAngles = source.transform.eulerAngles;
                copy.transform.localScale = source.transform.lossyScale;
                place?.Invoke(copy.transform);
                foreach (Component c in map.Values.OfType<Component>()) if (c.gameObject.activeInHierarchy) Engine.Activate(c);
            });
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform)
            {
                GameObject cc = CopyObject(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Copies(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static bool Copies(Type t)
        {
            if (t.IsArray) return Copies(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copies(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            Type type = value.GetType();
            if (type.IsValueType) return value;
            object result = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, result, type, map);
            return result;
        }
    }
}
