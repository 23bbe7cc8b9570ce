// Stand-in for the Unity engine, not the engine: the part a host program drives. The host builds
// scenes, marks prefabs, registers scene builders and calls Step once per frame; Host runs the life
// cycle (Awake, OnEnable, Start, FixedUpdate, the trigger step, Update, Invoke, coroutines,
// LateUpdate, destruction, scene loads), SendMessage and Instantiate's copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static string sceneToLoad;
        internal static string activeScene = "";
        internal static int activeSceneIndex = -1;
        static double frameTime;
        static long fixedSteps;

        /// <summary>Set by Application.Quit; a host's run loop stops on it.</summary>
        public static bool QuitRequested { get; internal set; }

        class Invocation { public MonoBehaviour owner; public string method; public double due; public float repeat; }

        /// <summary>Destroys everything and sets time, input, data and scenes back to a new run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); deferred.Clear(); building = 0; pendingStart.Clear(); pendingDestroy.Clear(); coroutines.Clear(); invocations.Clear();
            scenes.Clear(); sceneToLoad = null; activeScene = ""; activeSceneIndex = -1;
            frameTime = 0; fixedSteps = 0; QuitRequested = false;
            Time.Reset(); Input.Reset(); Resources.UnloadAll(); Physics2D.Reset(); Debug.Flush();
        }

        /// <summary>Builds an object that is not in the scene: a prefab for Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            MarkAsset(go);
            return go;
        }

        /// <summary>Registers a scene builder; build indices follow the order of registration.</summary>
        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        static readonly List<Component> deferred = new List<Component>();
        static int building;

        /// <summary>
        /// Builds objects as a scene load does: every object the builder activates is active
        /// before the first Awake runs, so Awake finds the others.
        /// </summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            Component[] batch = deferred.ToArray();
            deferred.Clear();
            foreach (Component c in batch) if (!c.destroyed && c.go.activeInHierarchy) Awaken(c);
        }

        /// <summary>Loads a registered scene at once, as the engine does at the end of a frame.</summary>
        public static void LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered"); return; }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent is null && !go.dontDestroy && !go.isAsset) DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            activeScene = name;
            activeSceneIndex = index;
            Build(scenes[index].Value);
        }

        internal static string SceneName(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < scenes.Count ? scenes[buildIndex].Key : null;
        }
        internal static void RequestScene(string name) { sceneToLoad = name; }

        /// <summary>Runs a number of frames of the given length.</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            int frames = (int)Math.Round(seconds / deltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step(deltaTime);
        }

        /// <summary>One frame: the fixed steps the elapsed time owes, then Update, Invoke, coroutines, LateUpdate and the end of the frame.</summary>
        public static void Step(float deltaTime = 0.02f)
        {
            Time.frameCount++;
            Input.BeginFrame();
            RunStarts();
            frameTime += deltaTime * Time.timeScale;
            // No cap is applied, so a long frame runs every fixed step it owes; Unity limits this
            // and deltaTime by Time.maximumDeltaTime.
            while ((fixedSteps + 1) * (double)Time.fixedDeltaTime <= frameTime + 1e-7)
            {
                fixedSteps++;
                Time.time = (float)(fixedSteps * (double)Time.fixedDeltaTime);
                Time.deltaTime = Time.fixedDeltaTime;
                RunStarts();
                Broadcast("FixedUpdate");
                Physics2D.Step();
            }
            Time.time = (float)frameTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            RunStarts();
            Broadcast("Update");
            RunInvocations();
            RunCoroutines();
            Broadcast("LateUpdate");
            EndOfFrame();
        }

        internal static IEnumerable<GameObject> Live()
        {
            for (int i = 0; i < objects.Count; i++)
                if (!objects[i].destroyed && !objects[i].isAsset) yield return objects[i];
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform child in go.transform.children) MarkAsset(child.go);
        }

        static void Broadcast(string method)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.started && mb.enabled && !mb.destroyed && go.activeInHierarchy)
                        Call(mb, method);
            }
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.started || mb.destroyed || !mb.enabled || !mb.go.activeInHierarchy) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (building > 0) { deferred.Add(c); return; }
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && mb.go.activeInHierarchy && !mb.destroyed) { Call(mb, "OnEnable"); if (!mb.started) pendingStart.Add(mb); }
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (nowActive) Awaken(c);
                else if (c is MonoBehaviour mb && mb.awoken)
                {
                    StopCoroutines(mb);
                    if (mb.enabled) Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.go.active) ActivationChanged(child.go, nowActive);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.enabled) { Call(mb, "OnDisable"); return; }
            Call(mb, "OnEnable");
            if (!mb.started) pendingStart.Add(mb);
        }

        // ---- Messages ----

        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !list.Exists(k => SameSignature(k, m))) list.Add(m);
            }
            found = list.ToArray();
            methodCache[(type, name)] = found;
            return found;
        }

        static bool SameSignature(MethodInfo a, MethodInfo b)
        {
            ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
            if (pa.Length != pb.Length) return false;
            for (int i = 0; i < pa.Length; i++) if (pa[i].ParameterType != pb[i].ParameterType) return false;
            return true;
        }

        /// <summary>Calls the method of that name whose one parameter takes the value, or else the one with none.</summary>
        static bool TryCall(Component target, string name, object value, bool hasValue, out object result)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in Methods(target.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) none = m;
                else if (ps.Length == 1 && hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    result = Invoke(m, target, new[] { value });
                    return true;
                }
            }
            result = none != null ? Invoke(none, target, null) : null;
            return none != null;
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            // As the engine does, what a script throws is logged and the caller goes on.
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        internal static object Call(MonoBehaviour mb, string name)
        {
            TryCall(mb, name, null, false, out object result);
            return result;
        }

        internal static void CallWith(MonoBehaviour mb, string name, object value)
        {
            TryCall(mb, name, value, true, out _);
        }

        internal static void SendMessage(GameObject go, string name, object value, bool upwards)
        {
            bool received = false;
            // No message reaches an object that is not active in the hierarchy.
            if (go.activeInHierarchy)
            for (GameObject g = go; g != null; g = upwards ? g.transform.parent?.go : null)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed && TryCall(c, name, value, true, out _)) received = true;
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- Invoke and coroutines ----

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = frameTime + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        static void RunInvocations()
        {
            foreach (Invocation inv in invocations.ToArray())
            {
                if (!invocations.Contains(inv)) continue;
                if (inv.owner == null) { invocations.Remove(inv); continue; }
                if (inv.due > frameTime + 1e-6) continue;
                if (inv.repeat > 0) inv.due += inv.repeat; else invocations.Remove(inv);
                Call(inv.owner, inv.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            // On an inactive object the routine is dropped as finished and nothing is logged;
            // Unity logs an error and does not start it.
            if (!owner.go.activeInHierarchy) { co.done = true; return co; }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner || ReferenceEquals(co.owner, owner)) co.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            co.readyFrame = Time.frameCount + 1;
            // Only WaitForSeconds sets a time. Any other yielded value, a nested coroutine
            // included, waits a single frame, whereas Unity waits for a yielded coroutine to
            // finish.
            co.waitUntil = co.routine.Current is WaitForSeconds w ? frameTime + w.seconds : 0;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner == null || !co.owner.go.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (Time.frameCount >= co.readyFrame && frameTime + 1e-6 >= co.waitUntil) Advance(co);
            }
        }

        // ---- Destruction ----

        internal static void Destroy(Object obj)
        {
            if (obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        /// <summary>
        /// Marks objects destroyed and unhooks them without calling OnDisable or OnDestroy, which
        /// Unity calls on each destroyed script; scene loads destroy through here too.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.go);
                foreach (Component c in go.components) c.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
            }
            else if (obj is Transform t) DestroyNow(t.go);
            else if (obj is Component c) { c.destroyed = true; c.go.components.Remove(c); }
            else if (obj != null) obj.destroyed = true;
        }

        static void EndOfFrame()
        {
            foreach (Object obj in pendingDestroy.ToArray()) DestroyNow(obj);
            pendingDestroy.Clear();
            objects.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.done || c.owner == null);
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            copy.objName = source.objName + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = rotation ?? source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            copy.active = source.active;
            if (copy.activeInHierarchy) ActivationChanged(copy, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.objName) { tag = source.tag, layer = source.layer, active = false };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.go, map);
                childCopy.transform.SetParent(copy.transform, false);
                childCopy.active = child.go.active;
            }
            return copy;
        }

        static readonly Assembly engine = typeof(Host).Assembly;

        /// <summary>Copies what the engine serializes: the engine's own state, and a script's public and [SerializeField] fields.</summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    if (t.Assembly != engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value.GetType().IsValueType || (value.GetType().Attributes & TypeAttributes.Serializable) == 0) return value;
            object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
