// Stand-in for the Unity engine's player loop: scene load, frames, lifecycle messages,
// coroutines, Instantiate, Destroy and Resources. EngineLoop itself is a stand-in-only class: the
// start uses it to load the scene and run frames. Written from the game's calls; not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs a scene in one process only as the caller drives it: LoadScene wakes the behaviours,
    /// and each RunFrame call is one frame of Start, Update, coroutine steps, end-of-frame waits
    /// and then deferred destroys. Messages reach behaviours through reflection, matched by name
    /// and argument count.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : YieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitOn;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load<Object>(path); }

        public static T Load<T>(string path) where T : Object
        {
            // Finds only prefabs registered through EngineLoop.AddResource. Unlike Unity, it never
            // loads assets from a Resources folder.
            return EngineLoop.resources.TryGetValue(path, out Object o) ? o as T : null;
        }
    }

    public static class EngineLoop
    {
        public const float FrameSeconds = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static bool inEndOfFrame;

        public static bool Loaded { get; private set; }
        public static int FrameCount { get; private set; }

        /// <summary>The object that the pressed mouse button is held on: it gets OnMouseDrag each frame.</summary>
        public static GameObject MouseTarget;

        /// <summary>Forgets every object, prefab, coroutine and setting, for a fresh scene.</summary>
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); resources.Clear(); coroutines.Clear(); toDestroy.Clear();
            Loaded = false; FrameCount = 0; MouseTarget = null; inEndOfFrame = false;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reload(); EventSystems.EventSystem.current = null;
            Social.Active = null;
        }

        /// <summary>Registers a prefab under a Resources path: it leaves the scene and never runs.</summary>
        public static void AddResource(string path, GameObject prefab)
        {
            Reparent(prefab.transform, null);
            MarkPrefab(prefab);
            resources[path] = prefab;
        }

        static void MarkPrefab(GameObject g)
        {
            g.prefab = true;
            objects.Remove(g);
            foreach (Component c in g.components) { if (c is MonoBehaviour b) behaviours.Remove(b); }
            foreach (Transform t in g.transform.children) MarkPrefab(t.go);
        }

        public static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.destroyed && g.transform.parentTransform is null) yield return g;
            }
        }

        /// <summary>Awake and OnEnable for every active behaviour, in creation order, as a scene load does.</summary>
        public static void LoadScene()
        {
            Loaded = true;
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour b && !b.awoken) WakeBehaviour(b);
                }
            }
        }

        /// <summary>One frame: starts, mouse drag, updates, coroutines, the end of the frame, destroys.</summary>
        public static void RunFrame()
        {
            FrameCount++;
            Time.Advance();
            RunStarts();
            // The drag target is whatever the caller put in MouseTarget. Unlike Unity, there is no
            // raycast against the collider under the pointer.
            if (Input.GetMouseButton(0) && MouseTarget) Send(MouseTarget, "OnMouseDrag");
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && !b.destroyed && b.isActiveAndEnabled) b.Call("Update");
            }
            RunStarts();
            // No LateUpdate or FixedUpdate message is ever sent in this stub, unlike Unity, which
            // calls LateUpdate each frame after Update and the coroutines.
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && ReadyAfterUpdate(c)) Step(c);
            }
            inEndOfFrame = true;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.waitOn is WaitForEndOfFrame && c.yieldFrame <= FrameCount) Step(c);
            }
            inEndOfFrame = false;
            coroutines.RemoveAll(c => c.done);
            DestroyPending();
            Input.EndFrame();
        }

        /// <summary>Sends a message such as OnCollisionEnter2D to every behaviour on the object.</summary>
        public static void Send(GameObject g, string message, params object[] args)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed && b.isActiveAndEnabled) b.Call(message, args);
            }
        }

        static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled)
                    {
                        b.started = true;
                        again = true;
                        b.Call("Start");
                    }
                }
            }
        }

        static bool ReadyAfterUpdate(Coroutine c)
        {
            if (c.yieldFrame >= FrameCount) return false;
            switch (c.waitOn)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case WaitForEndOfFrame _: return false;
                case Coroutine inner: return inner.done;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                default: return true;
            }
        }

        internal static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            if (messages.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name == name && candidate.GetParameters().Length == argCount) { m = candidate; break; }
                }
                if (m != null) break;
            }
            messages[key] = m;
            return m;
        }

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            behaviours.Add(b);
            if (Loaded && !c.go.prefab && c.go.activeInHierarchy) WakeBehaviour(b);
        }

        internal static void Reparent(Transform t, Transform newParent)
        {
            if (!(t.parentTransform is null)) t.parentTransform.children.Remove(t);
            t.parentTransform = newParent;
            if (!(newParent is null)) newParent.children.Add(t);
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!Loaded || !(b is MonoBehaviour m) || !m.go.activeInHierarchy) return;
            if (value)
            {
                if (!m.awoken) WakeBehaviour(m);
                else m.Call("OnEnable");
            }
            else if (m.awoken)
            {
                m.Call("OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            if (!Loaded || g.prefab) return;
            if (nowActive) Wake(g); else Sleep(g);
        }

        static void Wake(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken) WakeBehaviour(b);
                else if (c is MonoBehaviour e && e.enabled && !g.destroyed) e.Call("OnEnable");
            }
            foreach (Transform t in ChildrenOf(g))
            {
                if (t.go.active) Wake(t.go);
            }
        }

        static void WakeBehaviour(MonoBehaviour b)
        {
            b.awoken = true;
            b.Call("Awake");
            if (b.enabled && !b.destroyed && b.go.activeInHierarchy) b.Call("OnEnable");
        }

        static void Sleep(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    if (b.enabled) b.Call("OnDisable");
                    StopCoroutines(b);
                }
            }
            foreach (Transform t in ChildrenOf(g))
            {
                if (t.go.active) Sleep(t.go);
            }
        }

        static List<Transform> ChildrenOf(GameObject g) { return new List<Transform>(g.transform.children); }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c) { if (!(c is null)) c.done = true; }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) { if (c.owner == (object)owner) c.done = true; }
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitOn = y;
                c.yieldFrame = y is WaitForEndOfFrame && inEndOfFrame ? FrameCount + 1 : FrameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        internal static void ScheduleDestroy(Object o)
        {
            if (!(o is null) && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        /// <summary>
        /// Teardown sends only OnDisable and stops coroutines. Unlike Unity, no behaviour here ever
        /// receives OnDestroy.
        /// </summary>
        static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject g)
                {
                    if (g.activeInHierarchy && Loaded) Sleep(g);
                    Reparent(g.transform, null);
                    MarkDestroyed(g);
                }
                else if (o is Component c)
                {
                    if (c is MonoBehaviour b && b.isActiveAndEnabled && b.awoken) { b.Call("OnDisable"); StopCoroutines(b); }
                    c.destroyed = true;
                    c.go.components.Remove(c);
                    if (c is MonoBehaviour m) behaviours.Remove(m);
                }
                else
                {
                    o.destroyed = true;
                }
            }
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (Component c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour b) { behaviours.Remove(b); StopCoroutines(b); }
            }
            foreach (Transform t in g.transform.children) MarkDestroyed(t.go);
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original is Component oc ? oc.go : original as GameObject;
            if (source is null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<Component> copies = new List<Component>();
            GameObject copy = CloneTree(source, parent, map, copies);
            copy.name = source.name + "(Clone)";
            foreach (Component c in copies)
            {
                Remap(c, map);
                c.OnCloned();
            }
            if (Loaded && copy.activeInHierarchy) Wake(copy);
            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> copies)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            g.active = source.active;
            Transform st = source.transform, gt = g.transform;
            gt.localPosition = st.localPosition; gt.localScale = st.localScale; gt.localEulerAngles = st.localEulerAngles;
            ((RectTransform)gt).sizeDelta = ((RectTransform)st).sizeDelta;
            if (!(parent is null)) Reparent(gt, parent);
            map[source] = g;
            map[st] = gt;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // and Remap then redirects each reference into the copied tree. Unity copies only
                // serialized fields, so its unserialized fields come back at their defaults.
                Component copy = c.CloneShallow();
                copy.go = g;
                if (copy is MonoBehaviour b) { b.awoken = false; b.started = false; }
                g.components.Add(copy);
                if (copy is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = copy;
                copies.Add(copy);
            }
            foreach (Transform child in st.children) CloneTree(child.go, gt, map, copies);
            return g;
        }

        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v != null) f.SetValue(c, RemapValue(v, map));
                }
            }
        }

        internal static object RemapValue(object v, Dictionary<object, object> map)
        {
            if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    object e = copy.GetValue(i);
                    if (e is Object) copy.SetValue(RemapValue(e, map), i);
                }
                return copy;
            }
            if (v is Events.UnityEventBase ev) return ev.CloneWith(map);
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(RemapValue(e, map));
                return copy;
            }
            return v;
        }
    }
}
