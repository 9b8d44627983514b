// Stand-in for the engine's player loop (not the engine): the start (Host/) uses this class to
// build scenes and assets, run frames and give input; the game scripts reach it only through the
// engine types. One world at a time; Reset gives a fresh one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float DeltaTime = 1f / 60f;

        internal static float time_;
        internal static int frame_;
        internal static System.Random random_ = new System.Random(1);
        internal static int screenWidth_ = 720;
        internal static int screenHeight_ = 1280;
        internal static bool touching_;
        internal static Vector3 pointer_;
        internal static KeyCode keyDown_;
        static KeyCode keyPending_;
        internal static RuntimePlatform platform_ = RuntimePlatform.Android;
        internal static string dataPath_ = Path.Combine(Path.GetTempPath(), "game-data");
        internal static bool quitRequested_;
        internal static Dictionary<string, string> prefs_;
        internal static readonly Dictionary<string, Object> assets_ = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Object[]> assetLists_ = new Dictionary<string, Object[]>();
        internal static string pendingScene_;

        static readonly Dictionary<string, Action> scenes_ = new Dictionary<string, Action>();
        static readonly List<GameObject> roots_ = new List<GameObject>();
        static readonly List<Component> components_ = new List<Component>();
        static readonly List<Coroutine> coroutines_ = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes_ = new List<InvokeEntry>();
        static readonly List<GameObject> destroyQueue_ = new List<GameObject>();
        static readonly Dictionary<string, MethodInfo> methods_ = new Dictionary<string, MethodInfo>();

        class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
        }

        public static TextWriter Out = Console.Out;
        // Placeholder art for paths nothing was registered under; null where nothing exists.
        public static Func<string, Object> AssetProvider;
        public static Func<string, Object[]> AssetListProvider;
        public static readonly List<string> Errors = new List<string>();
        public static bool Building { get; private set; }
        public static bool CreatingAssets { get; private set; }
        public static bool HasQuit { get; private set; }

        // ---- start side ----------------------------------------------------------------------

        public static void Reset(int seed, RuntimePlatform platform, string dataPath, int width, int height)
        {
            roots_.Clear(); components_.Clear(); coroutines_.Clear(); invokes_.Clear(); destroyQueue_.Clear();
            scenes_.Clear(); assets_.Clear(); assetLists_.Clear(); Errors.Clear();
            AssetProvider = null; AssetListProvider = null;
            time_ = 0f; frame_ = 0; random_ = new System.Random(seed);
            touching_ = false; pointer_ = Vector3.zero; keyDown_ = KeyCode.None; keyPending_ = KeyCode.None;
            platform_ = platform; dataPath_ = dataPath; screenWidth_ = width; screenHeight_ = height;
            quitRequested_ = false; HasQuit = false; prefs_ = null; pendingScene_ = null;
            Building = false; CreatingAssets = false;
            Directory.CreateDirectory(dataPath);
            DG.Tweening.DOTween.ResetAll();
            TORREREN_AppHelper.ResetStandIn();
        }

        // Sets the static fields of the game's types to their initial values, as a domain reload does.
        public static void ResetStatics(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition || type.Name.Contains("<")) continue;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
            }
        }

        public static void RegisterScene(string name, Action builder) { scenes_[name] = builder; }
        public static void RegisterAsset(string path, Object asset) { assets_[path] = asset; }
        public static void RegisterAssetList(string path, Object[] assets) { assetLists_[path] = assets; }

        // Objects created inside live outside the scene, as prefab assets do.
        public static void BuildAssets(Action build)
        {
            bool before = CreatingAssets;
            CreatingAssets = true;
            try { build(); } finally { CreatingAssets = before; }
        }

        public static void LoadScene(string name) { Build(scenes_[name]); }

        public static void SetPointer(Vector3 position, bool down) { pointer_ = position; touching_ = down; }
        public static void PressKey(KeyCode key) { keyPending_ = key; }

        public static void Pause(bool pause)
        {
            foreach (MonoBehaviour mb in Components<MonoBehaviour>())
                if (mb.awoken_) Call(mb, "OnApplicationPause", pause);
        }

        public static void Print(string line) { Out.WriteLine(line); }

        public static void ReportError(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors.Add(e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine("[error] " + e);
        }

        // Scene objects in hierarchy order.
        public static List<GameObject> Hierarchy()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in roots_.ToArray())
                if (!root.asset_ && !root.destroyed_) AddTree(root.transform, list);
            return list;
        }

        static void AddTree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject_);
            foreach (Transform child in t.children_) AddTree(child, list);
        }

        public static List<T> Components<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components_)
                if (c is T t && !c.destroyed_ && c.gameObject_.InScene) list.Add(t);
            return list;
        }

        public static void Frame()
        {
            frame_++;
            // Time moves by a fixed DeltaTime of 1/60 second per frame and stays at 0 through the
            // first frame, so at frame n it reads (n - 1) / 60, e.g. 1 second at frame 61; the
            // engine measures each frame's real duration.
            if (frame_ > 1) time_ += DeltaTime;
            // Only one key is held per frame: two PressKey calls before a frame leave just the
            // last, and that key reads as down for this frame alone, whereas the engine reports
            // every key pressed in the frame.
            keyDown_ = keyPending_;
            keyPending_ = KeyCode.None;

            foreach (MonoBehaviour mb in Components<MonoBehaviour>())
            {
                if (mb.started_ || !mb.awoken_ || mb.destroyed_ || !mb.isActiveAndEnabled) continue;
                mb.started_ = true;
                Call(mb, "Start");
            }
            // The loop runs Start and Update but has no FixedUpdate or LateUpdate step, both of
            // which the engine runs each frame.
            foreach (MonoBehaviour mb in Components<MonoBehaviour>())
                if (mb.started_ && !mb.destroyed_ && mb.isActiveAndEnabled) Call(mb, "Update");

            RunInvokes();
            RunCoroutines();
            DG.Tweening.DOTween.UpdateAll();
            foreach (Animator animator in Components<Animator>()) animator.Advance(DeltaTime);

            keyDown_ = KeyCode.None;
            foreach (GameObject go in destroyQueue_.ToArray()) DestroyNow(go);
            destroyQueue_.Clear();
            if (quitRequested_ && !HasQuit)
            {
                HasQuit = true;
                foreach (MonoBehaviour mb in Components<MonoBehaviour>())
                    if (mb.awoken_) Call(mb, "OnApplicationQuit");
            }
            if (pendingScene_ != null && !HasQuit)
            {
                string name = pendingScene_;
                pendingScene_ = null;
                foreach (GameObject root in roots_.ToArray())
                    if (!root.persistent_ && !root.asset_) DestroyNow(root);
                LoadScene(name);
            }
        }

        // ---- engine side ---------------------------------------------------------------------

        static void Build(Action builder)
        {
            HashSet<GameObject> before = new HashSet<GameObject>(roots_);
            int firstComponent = components_.Count;
            Building = true;
            try { builder(); }
            catch (Exception e) { ReportError(e); }
            finally { Building = false; }
            for (int i = firstComponent; i < components_.Count; i++) SerializationDefaults(components_[i]);
            foreach (GameObject root in roots_.ToArray())
                if (!before.Contains(root) && root.activeInHierarchy) HierarchyChanged(root, true);
        }

        internal static void AddRoot(GameObject go) { roots_.Add(go); }

        internal static void Detach(Transform t)
        {
            if (t.parent_ != null) t.parent_.children_.Remove(t);
            else roots_.Remove(t.gameObject_);
        }

        internal static void Register(Component c) { components_.Add(c); }

        internal static void Activate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            // Awake runs on a script's first Activate whatever its object's state, so
            // EnableChanged can wake a script whose object is inactive; the engine waits until the
            // object becomes active.
            if (mb != null && !mb.awoken_)
            {
                mb.awoken_ = true;
                Call(mb, "Awake");
            }
            if (c is Behaviour b && b.enabled_ && c.gameObject_.activeInHierarchy && !c.destroyed_)
            {
                if (mb != null) Call(mb, "OnEnable");
                else c.OnEngineEnable();
            }
        }

        static void Deactivate(Component c)
        {
            if (!(c is Behaviour b) || !b.enabled_) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken_) Call(mb, "OnDisable");
            }
            else c.OnEngineDisable();
        }

        // The object's active state in the hierarchy has changed: lifecycle for its subtree.
        internal static void HierarchyChanged(GameObject go, bool nowActive)
        {
            if (Building || !go.InScene) return;
            foreach (Component c in go.components_.ToArray())
                if (nowActive) { if (go.activeInHierarchy) Activate(c); }
                else
                {
                    coroutines_.RemoveAll(co => co.owner_ == c);
                    Deactivate(c);
                }
            foreach (Transform child in go.transform.children_.ToArray())
                if (child.gameObject_.activeSelf_) HierarchyChanged(child.gameObject_, nowActive);
        }

        internal static void EnableChanged(Behaviour b, bool enabled)
        {
            if (enabled) Activate(b);
            else
            {
                b.enabled_ = true;
                Deactivate(b);
                b.enabled_ = false;
            }
        }

        static MethodInfo Method(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo found;
            if (methods_.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
            methods_[key] = found;
            return found;
        }

        static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Method(mb.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(mb, args); }
            catch (Exception e) { ReportError(e); }
        }

        // An animation event: the method by name on every script of the object.
        internal static void SendMessage(GameObject go, string function, object argument)
        {
            foreach (MonoBehaviour mb in go.components_.FindAll(c => c is MonoBehaviour).ToArray())
            {
                MethodInfo m = argument != null ? Method(mb.GetType(), function, 1) : null;
                if (m != null) Call(mb, function, Convert.ChangeType(argument, m.GetParameters()[0].ParameterType));
                else Call(mb, function);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject_.activeInHierarchy)
            {
                ReportError(new InvalidOperationException("Coroutine couldn't be started because " + owner.name + " is inactive"));
                return null;
            }
            Coroutine co = new Coroutine { owner_ = owner };
            co.stack_.Push(routine);
            coroutines_.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame_ = frame_;
            co.waitFor_ = null;
            while (co.stack_.Count > 0)
            {
                IEnumerator top = co.stack_.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { ReportError(e); co.done_ = true; return; }
                if (!moved) { co.stack_.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack_.Push(nested); continue; }
                if (current is WaitForSeconds wait) co.resumeTime_ = time_ + wait.seconds_;
                if (current is Coroutine other) co.waitFor_ = other;
                return;
            }
            co.done_ = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines_.ToArray())
            {
                if (co.done_ || co.owner_.destroyed_ || co.lastFrame_ == frame_ || time_ < co.resumeTime_) continue;
                if (co.waitFor_ != null && !co.waitFor_.done_) continue;
                Step(co);
            }
            coroutines_.RemoveAll(co => co.done_ || co.owner_.destroyed_);
        }

        internal static void Invoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes_.Add(new InvokeEntry { target = target, method = method, due = time_ + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes_.RemoveAll(e => e.target == target && e.method == method);
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes_.ToArray())
            {
                if (!invokes_.Contains(e) || e.due > time_) continue;
                if (e.repeat > 0f) e.due += e.repeat;
                else invokes_.Remove(e);
                Call(e.target, e.method);
            }
        }

        internal static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            // Only a GameObject is queued: destroying a component or an asset through this path
            // does nothing, while the engine removes a destroyed component from its object.
            if (go == null || go.destroyQueued_) return;
            go.destroyQueued_ = true;
            destroyQueue_.Add(go);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed_) return;
            if (go.activeInHierarchy) HierarchyChanged(go, false);
            DestroyTree(go);
            Detach(go.transform);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components_)
                if (c is MonoBehaviour mb && mb.awoken_) Call(mb, "OnDestroy");
            go.destroyed_ = true;
            foreach (Component c in go.components_)
            {
                c.destroyed_ = true;
                components_.Remove(c);
                if (c is MonoBehaviour mb) invokes_.RemoveAll(e => e.target == mb);
            }
            foreach (Transform child in go.transform.children_) DestroyTree(child.gameObject_);
        }

        // Clones the object's tree with its components; serialized fields are copied, references
        // into the tree point at the clones; the clone is placed in the scene.
        internal static Object Instantiate(Object original)
        {
            // A source that is neither a GameObject nor a component, such as a Sprite or
            // TextAsset, fails this cast and throws, while the engine can clone such assets.
            GameObject source = original is Component comp ? comp.gameObject_ : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool building = Building, assets = CreatingAssets;
            Building = true;
            CreatingAssets = false;
            GameObject clone;
            try
            {
                clone = CloneTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                foreach (Object o in map.Values)
                    if (o is Component c) SerializationDefaults(c);
            }
            finally { Building = building; CreatingAssets = assets; }
            clone.name = source.name + "(Clone)";
            if (!Building && clone.activeInHierarchy) HierarchyChanged(clone, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : null);
            clone.activeSelf_ = source.activeSelf_;
            map[source] = clone;
            map[source.transform] = clone.transform;
            for (int i = 1; i < source.components_.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(source.components_[i].GetType(), true);
                c.gameObject_ = clone;
                clone.components_.Add(c);
                Register(c);
                map[source.components_[i]] = c;
            }
            if (parent != null)
            {
                Detach(clone.transform);
                clone.transform.parent_ = parent;
                parent.children_.Add(clone.transform);
            }
            foreach (Transform child in source.transform.children_) CloneTree(child.gameObject_, clone.transform, map);
            return clone;
        }

        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engineType && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    f.SetValue(target, Remap(f.GetValue(source), map));
                }
            }
        }

        static bool Serializable(Type type)
        {
            if (type.IsArray) return Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0]);
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || type == typeof(AnimationCurve) || (type.IsValueType && type.Namespace == "UnityEngine");
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object o) return map.TryGetValue(o, out mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        // The engine never leaves a serialized string or array of a script null.
        static void SerializationDefaults(Component c)
        {
            if (!(c is MonoBehaviour) || c.GetType().Assembly == typeof(Object).Assembly) return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
        }
    }
}
