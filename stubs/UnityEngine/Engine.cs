// Stand-in for the engine's player loop: the host drives it one frame at a time. It keeps the live
// objects, calls the scripts' messages in the engine's order, runs coroutines and invokes, loads
// scenes from the host's registry and destroys objects at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public string method; public float at; public float rate; }

        internal static bool buildingAsset;
        static int building;
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static float fixedAccumulator;
        static bool inFrame;
        internal static int pendingScene = -1;

        /// <summary>Number of exceptions the scripts have thrown (each is also printed).</summary>
        public static int Errors { get; private set; }
        public static bool QuitRequested { get; internal set; }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed).ToArray();

        internal static void Register(GameObject g)
        {
            if (g.isAsset) return;
            objects.Add(g);
            if (building > 0) pending.Add(g);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.go.isAsset || !(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (building == 0 && c.go.activeInHierarchy) ActivateOwn(mb);
        }

        /// <summary>Builds objects whose scripts wake only when the build ends, as a scene file's do.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally
            {
                if (--building == 0)
                {
                    var list = pending.ToArray();
                    pending.Clear();
                    foreach (var g in list)
                        if (!g.destroyed && g.activeInHierarchy)
                            foreach (var mb in g.GetComponents<MonoBehaviour>()) ActivateOwn(mb);
                }
            }
        }

        /// <summary>Builds an asset (a prefab): its objects belong to no scene and never run.</summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            bool was = buildingAsset;
            buildingAsset = true;
            try { return build(); }
            finally { buildingAsset = was; }
        }

        static void ActivateOwn(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.isEnabled && !mb.enabledCalled && !mb.destroyed && mb.go.activeInHierarchy) Enable(mb);
        }

        internal static void Activate(GameObject g)
        {
            if (g.isAsset) return;
            if (building > 0) { AddTree(g); return; }
            foreach (var mb in g.GetComponents<MonoBehaviour>()) ActivateOwn(mb);
            foreach (var ch in g.transform.children.ToArray())
                if (ch.gameObject.active && g.activeInHierarchy) Activate(ch.gameObject);
        }
        static void AddTree(GameObject g)
        {
            pending.Add(g);
            foreach (var ch in g.transform.children) AddTree(ch.gameObject);
        }

        internal static void Deactivate(GameObject g)
        {
            if (g.isAsset) return;
            foreach (var mb in g.GetComponents<MonoBehaviour>())
            {
                Disable(mb);
                mb.StopAllCoroutines();
            }
            foreach (var ch in g.transform.children.ToArray())
                if (ch.gameObject.active) Deactivate(ch.gameObject);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.enabledCalled) return;
            mb.enabledCalled = true;
            Call(mb, "OnEnable");
        }
        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void ReplaceTransform(GameObject g, Transform t)
        {
            Transform old = g.transform;
            t.go = g;
            t.CopyLocal(old);
            t.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = t;
            foreach (var ch in old.children) { ch.parentT = t; t.children.Add(ch); }
            g.components[g.components.IndexOf(old)] = t;
            g.transform = t;
        }

        // ---- messages ----

        static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a script's message by name, as the engine does; what it throws is printed.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (ArgumentException e) { Report(e); }
            return null;
        }

        internal static void Report(Exception e)
        {
            Errors++;
            string at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Contains(".cs:")) ?? "";
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + at);
        }

        static void Broadcast(string name, bool needsStart = true)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.enabledCalled && (mb.started || !needsStart)) Call(mb, name);
        }

        /// <summary>Sends a message with one argument to every enabled script (OnApplicationPause and the like).</summary>
        public static void SendToAll(string name, object arg)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.enabledCalled) Call(mb, name, arg);
        }

        // ---- the frame ----

        /// <summary>Runs one frame of dt seconds of real time.</summary>
        public static void Step(float dt)
        {
            inFrame = true;
            Time.BeginFrame(dt);
            RunStarts();
            if (Time.timeScale > 0)
            {
                fixedAccumulator += dt * Time.timeScale;
                while (fixedAccumulator >= Time.fixedDeltaTime)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.BeginFixed();
                    Broadcast("FixedUpdate");
                    Physics.Step();
                    RunCoroutines(w => w is WaitForFixedUpdate);
                    Time.EndFixed();
                    RunStarts();
                }
            }
            Broadcast("Update");
            RunInvokes();
            RunCoroutines(w => !(w is WaitForFixedUpdate) && !(w is WaitForEndOfFrame));
            Broadcast("LateUpdate");
            SceneManager.StepAsync();
            RunCoroutines(w => w is WaitForEndOfFrame);
            RunDestroys();
            Input.EndFrame();
            inFrame = false;
            if (pendingScene >= 0)
            {
                int s = pendingScene;
                pendingScene = -1;
                LoadNow(s);
            }
            if (objects.Count > 64 && objects.Count(g => g.destroyed) > objects.Count / 2)
            {
                objects.RemoveAll(g => g.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
            }
        }

        static void RunStarts()
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.started || mb.destroyed || !mb.enabledCalled) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
            }
        }

        static void RunInvokes()
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.invokes.Count == 0) continue;
                foreach (var inv in mb.invokes.ToArray())
                {
                    if (Time.time < inv.at || !mb.invokes.Contains(inv)) continue;
                    if (inv.rate < 0) mb.invokes.Remove(inv);
                    else inv.at += Math.Max(inv.rate, 1e-4f);
                    Call(mb, inv.method);
                }
            }
        }

        static void RunCoroutines(Func<object, bool> which)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.routines.Count == 0) continue;
                foreach (var c in mb.routines.ToArray())
                {
                    if (c.done || mb.destroyed || !which(c.wait) || !Ready(c)) continue;
                    Advance(c);
                }
                mb.routines.RemoveAll(c => c.done);
            }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case null: return c.until < Time.frameCount;
                case WaitForSeconds w: return Time.time >= c.until;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0 || c.owner.destroyed) { c.done = true; break; }
                IEnumerator e = c.stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Report(ex); c.done = true; break; }
                if (!moved) { c.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.until = y is WaitForSeconds w ? Time.time + w.seconds : Time.frameCount;
                break;
            }
        }

        // ---- destroying ----

        internal static void ScheduleDestroy(Object o, float t)
        {
            if (!inFrame && t <= 0) { DestroyNow(o); return; }
            destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        static void RunDestroys()
        {
            var due = destroyQueue.Where(p => p.Value <= Time.time).ToList();
            destroyQueue.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) if (!p.Key.destroyed) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                MarkDestroyed(g);
                g.transform.parentT?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void MarkDestroyed(GameObject g)
        {
            foreach (var ch in g.transform.children.ToArray()) MarkDestroyed(ch.gameObject);
            foreach (var c in g.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !g.isAsset) Call(mb, "OnDestroy");
                c.destroyed = true;
            }
            g.destroyed = true;
        }

        // ---- scenes ----

        /// <summary>Loads a scene at once (the host's first scene); scripts use SceneManager.</summary>
        public static void LoadNow(int index)
        {
            Scene old = SceneManager.GetActiveScene();
            foreach (var g in Live().ToArray())
                if (g.transform.parentT == null && !g.persistent && !g.destroyed) DestroyNow(g);
            destroyQueue.RemoveAll(p => p.Key.destroyed);
            SceneManager.SetActive(index);
            Build(SceneManager.Builder(index));
            SceneManager.RaiseLoaded(old);
        }

        // ---- finding ----

        internal static GameObject FindActive(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var g in Live())
                    if (g.transform.parentT == null && g.name == parts[0] && g.activeInHierarchy)
                    {
                        Transform t = g.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal static IEnumerable<Object> FindObjects(Type t)
        {
            foreach (var g in Live())
            {
                if (!g.activeInHierarchy) continue;
                if (t.IsInstanceOfType(g)) { yield return g; continue; }
                foreach (var c in g.components.ToArray())
                    if (!c.destroyed && t.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- instantiating ----

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = null;
            Build(() =>
            {
                root = CloneTree(src, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                    else if (pair.Key is RectTransform r) CopyFields(r, (Component)pair.Value, map);
                root.name = src.name + "(Clone)";
                if (parent == null && !src.isAsset)
                {
                    root.transform.position = src.transform.position;
                    root.transform.rotation = src.transform.rotation;
                }
                if (parent != null) root.transform.SetParent(parent, worldStays);
                if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
            });
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<object, object> map)
        {
            var g = s.transform is RectTransform ? new GameObject(s.name, typeof(RectTransform)) : new GameObject(s.name);
            g.active = s.active;
            g.tag = s.tag;
            g.layer = s.layer;
            g.transform.CopyLocal(s.transform);
            map[s] = g;
            map[s.transform] = g.transform;
            foreach (var c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                if (c is Behaviour b) ((Behaviour)n).isEnabled = b.isEnabled;
                g.components.Add(n);
                if (n is MonoBehaviour mb && !g.isAsset) behaviours.Add(mb);
                map[c] = n;
            }
            foreach (var ch in s.transform.children)
            {
                var cg = CloneTree(ch.gameObject, map);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.FieldType.Assembly == typeof(Engine).Assembly && f.DeclaringType.Assembly == typeof(Engine).Assembly) return true;
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) return false;
            return SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType) return false;
            return t.Assembly == typeof(Engine).Assembly || t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true;
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Delegate d)
                return d.Target != null && map.TryGetValue(d.Target, out var target) ? Delegate.CreateDelegate(t, target, d.Method) : d;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList list && t.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in list) n.Add(Remap(e, map));
                return n;
            }
            if (t.IsValueType && t.Assembly == typeof(Engine).Assembly) return v;
            if (v is Events.UnityEventBase || t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                object n = t.IsValueType ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                if (!t.IsValueType) map[v] = n;
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(n, Remap(f.GetValue(v), map));
                return n;
            }
            return v;
        }
    }
}
