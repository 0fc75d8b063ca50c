// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, transforms, behaviours,
// the message lifecycle, coroutines and the frame loop (Engine). No rendering, no physics, no audio.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name = "";
        public virtual string name { get { return _name; } set { _name = value ?? ""; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        // Deep copy of the object tree (same names, active flags, local transform values and component types);
        // a Resources prefab is rebuilt by its registered builder instead. The copy's root is named "<name>(Clone)".
        public static GameObject Instantiate(GameObject original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject copy;
            if (original._prefabPath != null && Resources.HasBuilder(original._prefabPath))
            {
                copy = new GameObject(original.name) { _hold = true };
                Resources.Build(original._prefabPath, copy);
            }
            else
            {
                copy = CloneTree(original, null);
                copy._hold = true;
                copy.transform._localPos = original.transform._localPos;
            }
            copy.name = original.name + "(Clone)";
            copy._hold = false;
            Engine._version++;
            if (copy.activeInHierarchy) Engine.Activate(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent)
        {
            var g = new GameObject(src.name);
            if (parent == null) g._hold = true; else g.transform.SetParent(parent, false);
            g._activeSelf = src._activeSelf;
            Transform st = src.transform, gt = g.transform;
            gt._localPos = st._localPos; gt._localRot = st._localRot; gt._localScale = st._localScale;
            ((RectTransform)gt).sizeDelta = ((RectTransform)st).sizeDelta;
            foreach (var c in src._comps.ToArray())
            {
                if (c is Transform || c._destroyed) continue;
                var nc = g.AddComponent(c.GetType());
                UI.StandInCopy.CopyValues(c, nc);
            }
            foreach (var ch in st._children.ToArray()) CloneTree(ch.gameObject, gt);
            return g;
        }

        // Like Unity: destruction happens at the end of the current frame (at once outside a frame).
        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DontDestroyOnLoad(Object target) { } // nothing is ever unloaded
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _comps = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _hold;      // root held out of the scene (prefab asset, or a copy being built)
        internal bool _asset;     // a Resources prefab asset: never in the scene
        internal string _prefabPath;
        private readonly RectTransform _transform;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, so the cast in CloneTree always holds. Unity
            // gives a new GameObject a plain Transform.
            _transform = new RectTransform { _go = this };
            _comps.Add(_transform);
            Engine._roots.Add(this);
            Engine._version++;
        }

        public Transform transform { get { return _transform; } }
        public bool activeSelf { get { return _activeSelf; } }
        internal bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed) return false;
                var p = _transform._parent;
                return p == null ? !_hold : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine._version++;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        internal Component AddComponent(Type type)
        {
            if (type.IsAbstract)
                throw new ArgumentException("AddComponent: not a concrete Component type: " + type);
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c._go = this;
            if (c is MonoBehaviour) SerializedStringsEmpty(c);
            _comps.Add(c);
            Engine._version++;
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        // Like Unity's serializer: a serialized string field (public or [SerializeField], not [NonSerialized]) is "" once built, never null.
        static void SerializedStringsEmpty(Component c)
        {
            for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.FieldType == typeof(string) && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && f.GetValue(c) == null)
                        f.SetValue(c, "");
        }

        internal Component GetComponentNoAdd(Type type)
        {
            foreach (var c in _comps) if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        internal T GetComponentNoAdd<T>() where T : class
        {
            foreach (var c in _comps) if (!c._destroyed && c is T t) return t;
            return null;
        }

        // Stand-in: the prefab content is missing, so a concrete T is added when the object has none.
        public T GetComponent<T>()
        {
            var type = typeof(T);
            var c = GetComponentNoAdd(type);
            // Unity returns null when no matching component exists. Here a concrete Component type
            // is added, and woken if the object is active. Only an abstract type, an interface or
            // a non-component type still gives null.
            if (c == null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                c = AddComponent(type);
            return (T)(object)c;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var res = new List<T>();
            Collect(this, includeInactive, res);
            return res.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> res)
        {
            if (g._destroyed || (!inactive && !g.activeInHierarchy)) return;
            foreach (var c in g._comps) if (!c._destroyed && c is T t) res.Add(t);
            foreach (var ch in g._transform._children.ToArray()) Collect(ch.gameObject, inactive, res);
        }

        // Host helper: active objects only; "A/B/C" is a path from a root, a plain name is searched everywhere; never creates.
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (!path.Contains("/"))
            {
                foreach (var r in Engine.Roots)
                {
                    var hit = FindByName(r, path);
                    if (hit != null) return hit;
                }
                return null;
            }
            var parts = path.TrimStart('/').Split('/');
            foreach (var r in Engine.Roots)
            {
                if (r.name != parts[0] || !r.activeInHierarchy) continue;
                Transform cur = r.transform;
                for (int i = 1; i < parts.Length && cur != null; i++)
                    cur = cur._children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeInHierarchy);
                if (cur != null) return cur.gameObject;
            }
            return null;
        }
        static GameObject FindByName(GameObject g, string name)
        {
            if (!g.activeInHierarchy) return null;
            if (g.name == name) return g;
            foreach (var c in g._transform._children.ToArray())
            {
                var hit = FindByName(c.gameObject, name);
                if (hit != null) return hit;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject _go;
        public GameObject gameObject { get { return _go; } }
        public Transform transform { get { return _go.transform; } }
        public override string name { get { return _go.name; } set { _go.name = value; } }
        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _go.GetComponentsInChildren<T>(includeInactive); }
    }

    /// <summary>
    /// Unlike Unity's MonoBehaviour, there is no enabled flag here, so OnEnable and OnDisable
    /// follow only the game object's active state.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool _awake, _onEnabled, _started;
        internal Action _update, _lateUpdate;
        internal bool _resolved;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPos;
        internal Quaternion _localRot = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;

        public Transform parent { get { return _parent; } }

        public void SetParent(Transform p) { SetParent(p, true); }
        internal void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            for (var a = p; a != null; a = a._parent) if (a == this) throw new InvalidOperationException("SetParent: cycle");
            var g = gameObject;
            bool was = g.activeInHierarchy;
            Vector3 world = position;
            if (_parent != null) _parent._children.Remove(this); else Engine._roots.Remove(g);
            _parent = p;
            if (p != null) p._children.Add(this); else if (!g._asset) Engine._roots.Add(g);
            Engine._version++;
            if (worldPositionStays) position = world;
            bool now = g.activeInHierarchy;
            if (!was && now) Engine.Activate(g);
            else if (was && !now) Engine.Deactivate(g);
        }

        // Stand-in: the prefab content is missing, so every missing child on the path is created (active).
        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                var next = cur._children.FirstOrDefault(c => !c._destroyed && c.name == part);
                // Unity returns null at the first missing part. Here that part is created under
                // the current transform, active and at zero local position, so this never returns
                // null. Empty parts, as from a leading or doubled slash, are skipped, and a path
                // made only of slashes returns this transform.
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(cur, false);
                }
                cur = next;
            }
            return cur;
        }

        // No rotation/scale math: world position = parent's world position + localPosition.
        public Vector3 localPosition { get { return _localPos; } set { _localPos = value; } }
        public Vector3 position
        {
            get { return _parent == null ? _localPos : _parent.position + _localPos; }
            set { _localPos = _parent == null ? value : value - _parent.position; }
        }
        public Quaternion localRotation { get { return _localRot; } set { _localRot = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get { return new Vector2(_localPos.x, _localPos.y); } set { _localPos = new Vector3(value.x, value.y, _localPos.z); } }
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    public sealed class WaitForEndOfFrame { } // stand-in: resumes next frame, like yield return null

    public sealed class Coroutine
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal bool _done;
        internal int _lastFrame = -1;
    }

    // Host-facing frame loop of the stand-in.
    public static class Engine
    {
        internal static readonly List<GameObject> _roots = new List<GameObject>();
        internal static int _version;     // bumped on every change of the object trees
        static int _cachedVersion = -1;
        static List<MonoBehaviour> _cached = new List<MonoBehaviour>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<Object> _pendingDestroy = new List<Object>();
        static bool _inFrame;
        static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static GameObject[] Roots { get { return _roots.Where(r => !r._destroyed && !r._asset).ToArray(); } }

        public static void RunSeconds(float s) { RunFrames((int)Math.Round(s / Time.unscaledDeltaTime)); }
        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }

        static void Frame()
        {
            _inFrame = true;
            try
            {
                Time.frameCount++;
                SceneManagement.SceneManager.StepAsync();
                if (_cachedVersion != _version)
                {
                    _cached = new List<MonoBehaviour>();
                    foreach (var r in Roots) if (r.activeInHierarchy) _cached.AddRange(r.GetComponentsInChildren<MonoBehaviour>(false));
                    _cachedVersion = _version;
                }
                var all = _cached;
                foreach (var mb in all)
                    if (!mb._started && Live(mb)) { mb._started = true; CallStart(mb); }
                foreach (var mb in all)
                    if (mb._started && Live(mb)) { Resolve(mb); if (mb._update != null) Safe(mb._update); }
                StepCoroutines();
                DG.Tweening.DOTween.Step(Time.deltaTime);
                foreach (var mb in all)
                    if (mb._started && Live(mb)) { Resolve(mb); if (mb._lateUpdate != null) Safe(mb._lateUpdate); }
            }
            finally { _inFrame = false; }
            FlushDestroy();
        }

        // The cached list holds only behaviours active in the hierarchy: while no tree changed since, that check is skipped.
        static bool Live(MonoBehaviour mb) { return !mb._destroyed && mb._awake && (_cachedVersion == _version || mb.gameObject.activeInHierarchy); }

        public static void Broadcast(string message, params object[] args)
        {
            foreach (var r in Roots)
                foreach (var mb in r.GetComponentsInChildren<MonoBehaviour>(true))
                    if (mb._awake && !mb._destroyed) Send(mb, message, args ?? new object[0]);
        }

        // Forgets every object, coroutine, pending scene load and tween; frame count back to 0.
        public static void Reset()
        {
            foreach (var r in _roots.ToArray()) MarkDestroyed(r);
            _roots.Clear();
            _version++;
            _coroutines.Clear();
            _pendingDestroy.Clear();
            SceneManagement.SceneManager.ResetPending();
            Resources.ResetAssets();
            DG.Tweening.DOTween.Clear();
            Time.frameCount = 0; Time.timeScale = 1;
            Application.targetFrameRate = -1;
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            var key = (t, name, argc);
            if (_methods.TryGetValue(key, out var mi)) return mi;
            for (var cur = t; cur != null && cur != typeof(MonoBehaviour) && cur != typeof(object); cur = cur.BaseType)
            {
                mi = cur.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc && !m.ContainsGenericParameters);
                if (mi != null) break;
            }
            _methods[key] = mi;
            return mi;
        }

        internal static object Send(MonoBehaviour mb, string name, object[] args)
        {
            var mi = FindMethod(mb.GetType(), name, args.Length);
            if (mi == null && args.Length > 0) { mi = FindMethod(mb.GetType(), name, 0); args = new object[0]; }
            if (mi == null) return null;
            try { return mi.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        static void Resolve(MonoBehaviour mb)
        {
            if (mb._resolved) return;
            mb._resolved = true;
            mb._update = MakeAction(mb, "Update");
            mb._lateUpdate = MakeAction(mb, "LateUpdate");
        }
        static Action MakeAction(MonoBehaviour mb, string name)
        {
            var mi = FindMethod(mb.GetType(), name, 0);
            if (mi == null) return null;
            if (mi.ReturnType == typeof(void)) return (Action)Delegate.CreateDelegate(typeof(Action), mb, mi);
            return () => mi.Invoke(mb, null);
        }
        static void Safe(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (Exception e) { LogException(e); }
        }
        internal static void LogException(Exception e) { Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace); }

        static void CallStart(MonoBehaviour mb)
        {
            var r = Send(mb, "Start", new object[0]);
            if (r is IEnumerator ie) StartCoroutine(mb, ie);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb._awake) { mb._awake = true; Send(mb, "Awake", new object[0]); }
            if (!mb._destroyed && !mb._onEnabled && mb.gameObject.activeInHierarchy) Enable(mb);
        }
        internal static void Enable(MonoBehaviour mb) { mb._onEnabled = true; Send(mb, "OnEnable", new object[0]); }
        internal static void Disable(MonoBehaviour mb) { mb._onEnabled = false; Send(mb, "OnDisable", new object[0]); }

        internal static void Activate(GameObject g)
        {
            foreach (var c in g._comps.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb._destroyed) Wake(mb);
            }
            foreach (var ch in g.transform._children.ToArray())
                if (ch.gameObject._activeSelf && g.activeInHierarchy) Activate(ch.gameObject);
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g._comps.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (mb._onEnabled) Disable(mb);
                    StopCoroutines(mb);
                }
            foreach (var ch in g.transform._children.ToArray())
                if (ch.gameObject._activeSelf) Deactivate(ch.gameObject);
        }

        // ---- destruction ----
        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj._destroyed) return;
            if (_inFrame) { if (!_pendingDestroy.Contains(obj)) _pendingDestroy.Add(obj); return; }
            DestroyNow(obj);
        }
        static void FlushDestroy()
        {
            while (_pendingDestroy.Count > 0)
            {
                var list = _pendingDestroy.ToArray();
                _pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }
        static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            _version++;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                CallOnDestroy(g);
                var t = g.transform;
                if (t._parent != null) t._parent._children.Remove(t); else _roots.Remove(g);
                MarkDestroyed(g);
            }
            else if (obj is Component c)
            {
                // Unity refuses to destroy a Transform and logs an error. Here, destroying a
                // Transform destroys its whole game object.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb)
                {
                    if (mb._onEnabled) Disable(mb);
                    StopCoroutines(mb);
                    if (mb._awake) Send(mb, "OnDestroy", new object[0]);
                }
                c._destroyed = true;
                c.gameObject._comps.Remove(c);
            }
            else obj._destroyed = true;
        }
        static void CallOnDestroy(GameObject g)
        {
            foreach (var c in g._comps.ToArray())
                if (c is MonoBehaviour mb && mb._awake && !mb._destroyed) { StopCoroutines(mb); Send(mb, "OnDestroy", new object[0]); }
            foreach (var ch in g.transform._children.ToArray()) CallOnDestroy(ch.gameObject);
        }
        static void MarkDestroyed(GameObject g)
        {
            g._destroyed = true;
            foreach (var c in g._comps) c._destroyed = true;
            foreach (var ch in g.transform._children) MarkDestroyed(ch.gameObject);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { _owner = owner, _routine = routine };
            _coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in _coroutines)
                if (c._owner == (object)owner) c._done = true;
            _coroutines.RemoveAll(c => c._done);
        }
        static void StepCoroutines()
        {
            foreach (var co in _coroutines.ToArray())
            {
                if (co._done || co._lastFrame == Time.frameCount) continue;
                if (co._owner._destroyed || !co._owner.gameObject.activeInHierarchy) { co._done = true; continue; }
                Step(co);
            }
            _coroutines.RemoveAll(c => c._done);
        }
        // The game yields only WaitForEndOfFrame: whatever is yielded, the routine resumes next frame.
        static void Step(Coroutine co)
        {
            // Unity would hold a routine on a WaitForSeconds, a nested coroutine or an async
            // operation; here none of them delays it beyond the next frame. Stamping the frame
            // keeps StepCoroutines from advancing a routine started during this frame a second
            // time.
            co._lastFrame = Time.frameCount;
            bool moved;
            try { moved = co._routine.MoveNext(); }
            catch (Exception e) { LogException(e); co._done = true; return; }
            if (!moved) co._done = true;
        }
    }
}
