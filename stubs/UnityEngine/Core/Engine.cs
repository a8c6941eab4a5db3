// Stand-in for Unity's engine: the object registry, lifecycle messages, destroy, copy (Instantiate) and frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        // Asset: part of a prefab (no lifecycle, never found). Pending: made by a scene builder still running.
        internal enum Kind { Live, Pending, Asset }
        internal static Kind mode = Kind.Live;
        internal static readonly List<GameObject> objects = new List<GameObject>();      // scene objects, in creation order
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly List<Component> awoken = new List<Component>();                  // frame loop order
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;

        internal static void Reset()
        {
            foreach (var go in objects) Forget(go);
            objects.Clear(); pending.Clear(); awoken.Clear(); destroyQueue.Clear(); coroutines.Clear();
            mode = Kind.Live; frame = 0;
        }
        static void Forget(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
        }

        // ---- creation ----
        internal static void Created(GameObject go)
        {
            go.kind = mode;
            if (mode == Kind.Asset) return;
            objects.Add(go);
            if (mode == Kind.Pending) pending.Add(go);
        }

        internal static Component NewComponent(Type type, GameObject go)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            return c;
        }

        // The first Transform, or a RectTransform taking the place of the plain one.
        internal static Transform AddTransform(GameObject go, Type type)
        {
            var t = (Transform)NewComponent(type, go);
            if (go.components.Count == 0) { go.components.Add(t); return t; }
            var old = go.transform;
            if (old.GetType() == type) return old;
            t.localPosition = old.localPosition; t.localScale = old.localScale; t.localRotation = old.localRotation;
            t.parentT = old.parentT;
            if (t.parentT != null) t.parentT.children[t.parentT.children.IndexOf(old)] = t;
            foreach (var child in old.children) { child.parentT = t; t.children.Add(child); }
            old.children.Clear();
            old.destroyed = true;
            go.components[0] = t;
            return t;
        }

        // ---- lifecycle ----
        sealed class Hooks { internal MethodInfo Awake, OnEnable, Start, Update, OnDisable, OnLevelWasLoaded; }
        static readonly Dictionary<Type, Hooks> hooks = new Dictionary<Type, Hooks>();

        static Hooks HooksOf(Type type)
        {
            if (hooks.TryGetValue(type, out var h)) return h;
            MethodInfo M(string name, params Type[] args)
            {
                for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                {
                    var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                    if (m != null) return m;
                }
                return null;
            }
            return hooks[type] = new Hooks
            {
                Awake = M("Awake"), OnEnable = M("OnEnable"), Start = M("Start"), Update = M("Update"),
                OnDisable = M("OnDisable"), OnLevelWasLoaded = M("OnLevelWasLoaded", typeof(int)),
            };
        }

        // Runs a message; an exception is logged, as Unity does, and the frame goes on. A Start that is a coroutine runs as one.
        static void Call(Component c, MethodInfo m, params object[] args)
        {
            if (m == null) return;
            try
            {
                var r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        // Sends a message with one argument to every running component (OnApplicationFocus).
        internal static void Send(string name, object arg)
        {
            foreach (var go in objects.ToArray())
                if (Running(go))
                    foreach (var c in go.components.ToArray())
                        Call(c, c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { arg.GetType() }, null), arg);
        }

        static bool Running(GameObject go) => go.kind == Kind.Live && !go.destroyed && !go.dying && go.activeInHierarchy;

        // Brings every component of the tree to its due state after activation, enabling, parenting or destroying.
        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Refresh(c);
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Refresh(Component c)
        {
            if (c.destroyed || c.go == null) return;
            if (!Running(c.go))
            {
                if (c.live) { c.live = false; Call(c, HooksOf(c.GetType()).OnDisable); }
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                return;
            }
            var h = HooksOf(c.GetType());
            if (!c.awoken)
            {
                c.awoken = true;
                if (h.Start != null || h.Update != null || h.OnLevelWasLoaded != null) awoken.Add(c);
                Call(c, h.Awake);
                Refresh(c);
                return;
            }
            bool want = !(c is Behaviour b) || b.enabledFlag;
            if (want && !c.live) { c.live = true; Call(c, h.OnEnable); }
            else if (!want && c.live) { c.live = false; Call(c, h.OnDisable); }
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    var tree = go.GetComponentsInChildren<Transform>(true);
                    foreach (var t in tree) t.gameObject.dying = true;
                    Refresh(go);                                    // OnDisable, coroutines stop
                    foreach (var t in tree)
                        foreach (var c in t.gameObject.components.ToArray()) c.destroyed = true;
                    foreach (var t in tree) t.gameObject.destroyed = true;
                    go.transform.parentT?.children.Remove(go.transform);
                    go.transform.parentT = null;
                    break;
                case Transform _:
                    Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
                    break;
                case Component c:
                    if (c.live) { c.live = false; Call(c, HooksOf(c.GetType()).OnDisable); }
                    if (c is MonoBehaviour mb) StopCoroutines(mb);
                    c.destroyed = true;
                    c.go.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        // ---- finding ----
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                var go = objects[i];
                if (go.destroyed || go.kind == Kind.Asset || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                for (int j = 0; j < go.components.Count; j++)
                    if (!go.components[j].destroyed && type.IsInstanceOfType(go.components[j])) yield return go.components[j];
            }
        }

        // An active object by name or by a path "A/B" of names.
        internal static GameObject Find(string path)
        {
            // "NAME#N" is the Nth (from 1) of the active objects that match NAME.
            int hash = path.LastIndexOf('#'), n = 1;
            // Unity has no such suffix and reads a "#N" ending as part of the name.
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out int nth)) { n = nth; path = path.Substring(0, hash); }
            var parts = path.TrimStart('/').Split('/', 2);
            foreach (var go in objects)
            {
                if (go.destroyed || go.kind == Kind.Asset || go.name != parts[0] || !go.activeInHierarchy) continue;
                var t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy && --n == 0) return t.gameObject;
            }
            return null;
        }

        internal static List<GameObject> FindAll(string name)
        {
            var l = new List<GameObject>();
            foreach (var go in objects)
                if (!go.destroyed && go.kind != Kind.Asset && go.name == name && go.activeInHierarchy) l.Add(go);
            return l;
        }

        // ---- Instantiate: copy the tree, then the serialized fields with references into the tree remapped ----
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? place)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            // Any other Object throws here, while Unity also clones other Objects, such as a
            // ScriptableObject.
            var src = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new ArgumentException("The stand-in copies GameObjects and components only.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            var copy = CopyTree(src, map, pairs);
            foreach (var (from, to) in pairs)
                foreach (var f in SerializedFields(from.GetType()))
                {
                    var v = Copy(f.GetValue(from), map, 0);
                    if (v != Keep) f.SetValue(to, v);
                }
            copy.name = src.name + "(Clone)";
            var ct = copy.transform;
            if (parent != null)
            {
                ct.parentT = parent;
                parent.children.Add(ct);
                if (worldStays && place == null) { ct.position = src.transform.position; ct.rotation = src.transform.rotation; }
            }
            if (place != null) { ct.position = place.Value.pos; ct.rotation = place.Value.rot; }
            if (copy.kind == Kind.Live) Refresh(copy);
            return original is Component oc ? (Object)map[oc] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            go.SetActiveSilently(src.activeSelf);
            var st = src.transform;
            var t = AddTransform(go, st.GetType());
            t.localPosition = st.localPosition; t.localScale = st.localScale; t.localRotation = st.localRotation;
            map[src] = go; map[st] = t;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = NewComponent(c.GetType(), go);
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                go.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var child in st.children)
            {
                var cc = CopyTree(child.gameObject, map, pairs);
                cc.transform.parentT = t;
                t.children.Add(cc.transform);
            }
            return go;
        }

        // ---- serialization rules (Instantiate copies, defaults on creation) ----
        static readonly object Keep = new object();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // Public or [SerializeField], not static, readonly, const or [NonSerialized].
        static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) l.Add(f);
            return fieldCache[type] = l.ToArray();
        }

        // The project's own [Serializable] classes and structs (the framework's collections other than List are not serialized).
        static bool IsPlainSerializable(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && !(t.Namespace ?? "").StartsWith("System");
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                // Delegates are copied here and rebound to the copies when their target is in the
                // tree; Unity does not serialize delegates, so a clone keeps the field's initial
                // value.
                case Delegate d:
                    Delegate r = null;
                    foreach (var part in d.GetInvocationList())
                        r = Delegate.Combine(r, part.Target is Object target && map.TryGetValue(target, out var nt)
                            ? Delegate.CreateDelegate(part.GetType(), nt, part.Method) : part);
                    return r;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) { var e = Copy(a.GetValue(i), map, depth + 1); na.SetValue(e == Keep ? null : e, i); }
                    return na;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum) return v;
            if (IsList(type))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) { var ce = Copy(e, map, depth + 1); nl.Add(ce == Keep ? null : ce); }
                return nl;
            }
            if (!IsPlainSerializable(type)) return type.IsValueType ? v : Keep;
            if (depth > 10) return type.IsValueType ? v : null;
            var copy = type.IsValueType ? v : Activator.CreateInstance(type, true);
            foreach (var f in SerializedFields(type))
            {
                var fv = Copy(f.GetValue(v), map, depth + 1);
                if (fv != Keep) f.SetValue(copy, fv);
            }
            return copy;
        }

        // Unity's defaults for null serialized fields: "", empty array, empty List, a new [Serializable] object.
        internal static void ApplyDefaults(object obj) => ApplyDefaults(obj, new HashSet<Type>());
        static void ApplyDefaults(object obj, HashSet<Type> stack)
        {
            if (!stack.Add(obj.GetType())) return;
            foreach (var f in SerializedFields(obj.GetType()))
            {
                var ft = f.FieldType;
                var v = f.GetValue(obj);
                if (v == null)
                {
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (IsList(ft)) v = Activator.CreateInstance(ft);
                    else if (IsPlainSerializable(ft) && !ft.IsAbstract && !ft.IsInterface && !ft.ContainsGenericParameters && !stack.Contains(ft)
                             && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                        v = Activator.CreateInstance(ft, true);
                    else continue;
                    f.SetValue(obj, v);
                }
                if (!ft.IsValueType && IsPlainSerializable(v.GetType()) && !(v is string) && !(v is Array) && !IsList(v.GetType())) ApplyDefaults(v, stack);
            }
            stack.Remove(obj.GetType());
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!Running(owner.go))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)owner) co.done = true;
        }

        static void Step(Coroutine co)
        {
            object y;
            co.wait = null;
            try
            {
                if (!co.routine.MoveNext()) { Finish(co); return; }
                y = co.routine.Current;
            }
            catch (Exception e) { Debug.LogException(e); Finish(co); return; }
            if (co.done) return;                                         // stopped from inside
            co.frame = frame;
            if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
            if (y is IEnumerator e2 && !(y is CustomYieldInstruction)) y = StartCoroutine(co.owner, e2);
            co.wait = y;
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (var other in coroutines.ToArray())
                if (!other.done && other.wait == co && other.frame < frame) Step(other);   // a parent waiting on it goes on at once
        }

        static bool Ready(Coroutine co)
        {
            if (frame <= co.frame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.until - 1e-4f;
                case WaitForEndOfFrame _: return false;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction y:
                    try { return !y.keepWaiting; }
                    catch (Exception e) { Debug.LogException(e); co.done = true; return false; }
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !Running(co.owner.go)) { co.done = true; continue; }
                if (endOfFrame ? co.wait is WaitForEndOfFrame : Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- scenes ----
        internal static void LoadScene(int index, Action build)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.keep) DestroyNow(go);
            mode = Kind.Pending;
            try { build(); }
            finally { mode = Kind.Live; }
            var made = pending.ToArray();
            pending.Clear();
            foreach (var go in made) go.kind = Kind.Live;
            foreach (var go in made) foreach (var c in go.components.ToArray()) Refresh(c);
            foreach (var c in awoken.ToArray())
                if (!c.destroyed && c.awoken && Running(c.go)) Call(c, HooksOf(c.GetType()).OnLevelWasLoaded, index);
        }

        // ---- one frame ----
        internal static void Frame(Action loadDue)
        {
            frame++;
            Time.time += Time.deltaTime;
            for (int i = 0; i < awoken.Count; i++)
            {
                var c = awoken[i];
                if (c.live && !c.started && !c.destroyed) { c.started = true; Call(c, HooksOf(c.GetType()).Start); }
            }
            int n = awoken.Count;
            for (int i = 0; i < n; i++) { var c = awoken[i]; if (c.live && c.started && !c.destroyed) Call(c, HooksOf(c.GetType()).Update); }
            RunCoroutines(false);
            RunCoroutines(true);
            foreach (var d in destroyQueue.ToArray())
                if (d.at <= Time.time + 1e-4f) { destroyQueue.Remove(d); if (d.obj) DestroyNow(d.obj); }
            loadDue();
            awoken.RemoveAll(c => c.destroyed);
            objects.RemoveAll(go => go.destroyed);
        }
    }
}
