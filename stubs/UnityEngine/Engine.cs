// Stand-in for the Unity engine: the player loop. Messages (Awake, OnEnable, Start, FixedUpdate,
// Update, OnDisable, OnDestroy, OnApplicationPause) are found by name through reflection, the most
// derived declaration first; coroutines, deferred Destroy, Instantiate copies and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static int assetDepth;
        internal static int loadingDepth;
        internal static int frameCount;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Register(GameObject go)
        {
            if (!go.isAsset) objects.Add(go);
        }

        internal static void Register(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (c is Behaviour b) behaviours.Add(b);
            if (c is Rigidbody2D body) bodies.Add(body);
        }

        private static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name), out var cached)) return cached;
            MethodInfo found = null;
            for (var t = type; t != null && t != typeof(Behaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethod);
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static void Send(Behaviour b, string message, params object[] args)
        {
            var method = Find(b.GetType(), message, args.Length);
            if (method == null) return;
            try
            {
                method.Invoke(b, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Host.ReportException(e.InnerException ?? e);
            }
        }

        internal static void Activate(Behaviour b)
        {
            if (loadingDepth > 0 || assetDepth > 0 || b.gameObject.isAsset || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabledValue && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        private static IEnumerable<Behaviour> ActiveBehaviours(GameObject go)
        {
            if (!go.activeSelfValue) yield break;
            foreach (var b in go.components.OfType<Behaviour>().ToList()) yield return b;
            foreach (var child in go.transform.children.ToList())
            {
                foreach (var b in ActiveBehaviours(child.gameObject)) yield return b;
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            foreach (var b in ActiveBehaviours(go).ToList())
            {
                if (nowActive) Activate(b);
                else
                {
                    if (b.awoken && b.enabledValue) Send(b, "OnDisable");
                    if (b is MonoBehaviour mb) StopCoroutines(mb);
                }
            }
        }

        internal static void AwakeAll()
        {
            foreach (var b in behaviours.ToList())
            {
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Activate(b);
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            loadingDepth++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                }
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue)
                {
                    copy.transform.position = position.Value;
                    copy.transform.rotation = rotation;
                }
            }
            finally
            {
                loadingDepth--;
            }
            if (copy.activeInHierarchy)
            {
                foreach (var b in ActiveBehaviours(copy).ToList()) Activate(b);
            }
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPositionValue = source.transform.localPositionValue;
            copy.transform.localScaleValue = source.transform.localScaleValue;
            copy.transform.localEulerValue = source.transform.localEulerValue;
            foreach (var component in source.components)
            {
                if (component is Transform || component.destroyed) continue;
                var made = (Component)Activator.CreateInstance(component.GetType(), true);
                made.Attach(copy);
                copy.components.Add(made);
                Register(made);
                if (component is Behaviour b) ((Behaviour)made).enabledValue = b.enabledValue;
                map[component] = made;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static readonly Assembly stubAssembly = typeof(Engine).Assembly;

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                    bool serialized = t.Assembly == stubAssembly || field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                    if (!serialized || field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>)) continue;
                    field.SetValue(to, MapValue(field.GetValue(from), map));
                }
            }
        }

        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case UnityEventBase e:
                    return e.CloneFor(o => map.TryGetValue(o, out var m) ? m : o);
                case Array array when !array.GetType().GetElementType().IsPrimitive:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(MapValue(array.GetValue(i), map), i);
                    return newArray;
                case Array array:
                    return array.Clone();
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(MapValue(item, map));
                    return newList;
                // Any other reference, such as an instance of a [Serializable] class, is handed
                // over as it is, so the clone shares it with the original; Unity's Instantiate
                // gives the clone its own copy of such serialized data.
                default:
                    return value;
            }
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c, active);
                go.transform.Detach();
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (b.awoken && active && b.enabledValue) Send(b, "OnDisable");
                if (b.awoken) Send(b, "OnDestroy");
                if (b is MonoBehaviour mb) StopCoroutines(mb);
                behaviours.Remove(b);
            }
            if (c is Rigidbody2D body) bodies.Remove(body);
            c.destroyed = true;
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, startFrame = frameCount };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner).ToList())
            {
                co.finished = true;
                coroutines.Remove(co);
            }
        }

        private static void Step(Coroutine co)
        {
            while (!co.finished)
            {
                var top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Host.ReportException(e);
                    more = false;
                    co.stack.Clear();
                }
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.finished = true;
                        coroutines.Remove(co);
                    }
                    continue;
                }
                co.resumeTime = 0;
                co.resumeRealtime = 0;
                co.waitFor = null;
                // Values with no case here, null and WaitForEndOfFrame among them, set no wait, so
                // the routine goes on in the next frame's RunCoroutines after Update; Unity
                // resumes WaitForEndOfFrame later in the same frame.
                switch (top.Current)
                {
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        co.resumeTime = Time.time + w.seconds;
                        break;
                    case WaitForSecondsRealtime r:
                        co.resumeRealtime = Time.realtimeSinceStartup + r.seconds;
                        break;
                    case Coroutine other:
                        co.waitFor = other;
                        break;
                }
                return;
            }
        }

        private static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.finished || co.startFrame == frameCount) continue;
                if (co.resumeTime > Time.time || co.resumeRealtime > Time.realtimeSinceStartup) continue;
                if (co.waitFor != null && !co.waitFor.finished) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) continue;
                Step(co);
            }
        }

        // ---- The frame ----

        internal static void Frame(float dt)
        {
            frameCount++;
            Time.Advance(dt);
            AwakeAll();
            foreach (var b in behaviours.ToList())
            {
                if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            var running = behaviours.Where(b => b.started).ToList();
            // FixedUpdate runs exactly once per frame here, whatever dt is, where Unity runs it
            // zero or more times a frame on a fixed timestep.
            foreach (var b in running)
            {
                if (!b.destroyed && b.isActiveAndEnabled) Send(b, "FixedUpdate");
            }
            foreach (var body in bodies.ToList())
            {
                if (body.gameObject.activeInHierarchy)
                {
                    // Bodies only move by velocity times the frame's deltaTime: no gravity, drag
                    // or collisions, unlike Unity's 2D physics.
                    body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                }
            }
            foreach (var b in running)
            {
                if (!b.destroyed && b.isActiveAndEnabled) Send(b, "Update");
            }
            RunCoroutines();
            EndOfFrame();
            Input.NextFrame();
        }

        internal static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var obj in batch) DestroyNow(obj);
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                foreach (var root in objects.Where(o => o.transform.parent is null && !o.dontDestroy).ToList()) DestroyNow(root);
                BuildScene(name);
            }
        }

        internal static void BuildScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Console.WriteLine("[scene] " + name);
            loadingDepth++;
            try
            {
                build();
            }
            finally
            {
                loadingDepth--;
            }
            AwakeAll();
        }
    }
}
