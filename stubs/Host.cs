// Stand-in for the host side of the Unity engine (Unity does not run here): the scene list, the
// frame loop (Awake, Start, physics, Update, coroutines, destroys), Instantiate, and the few
// public members a host needs to load a scene built in code, run frames and feed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static int frame;
        internal static bool loading = true;

        /// <summary>Set once the game calls Application.Quit.</summary>
        public static bool quitCalled;
        /// <summary>Where Debug.Log lines go; a line each.</summary>
        public static Action<string> log = Console.WriteLine;

        /// <summary>Empties the scene and resets time, input and the loop, ready for a new load.</summary>
        public static void Clear()
        {
            scene = new List<GameObject>(); behaviours = new List<MonoBehaviour>(); coroutines = new List<Coroutine>();
            doomed = new List<(Object, double)>(); contacts = new HashSet<(Collider, Collider)>();
            frame = 0; loading = true; quitCalled = false;
            Time.now = 0; Time.deltaTime = 0; Time.timeScale = 1;
            Input.held.Clear(); Input.last.Clear(); Input.next.Clear(); Input.wheel = Input.nextWheel = 0;
            Screen.lockCursor = false;
        }

        /// <summary>Takes an object and its children out of the scene, to be copied by Instantiate.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.inScene = false;
            scene.Remove(go);
            foreach (var c in go.transform.children) MakePrefab(c.gameObject);
        }

        /// <summary>Ends the load: Awake for every active behaviour, in creation order.</summary>
        public static void Load()
        {
            loading = false;
            behaviours = scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var g in scene.ToList()) Wake(g);
        }

        /// <summary>The active objects of the scene, in creation order.</summary>
        public static IEnumerable<GameObject> Objects() => scene.Where(g => g.activeInHierarchy);

        /// <summary>Holds a key (its Unity name, or "fire1") from the next frame on.</summary>
        public static void Hold(string key) => Input.next.Add(key);
        public static void Release(string key) => Input.next.Remove(key);
        /// <summary>Turns the mouse wheel for the next frame only.</summary>
        public static void Scroll(float amount) => Input.nextWheel = amount;

        /// <summary>Runs one frame of the given game-time step.</summary>
        public static void Frame(float step)
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            Time.now += Time.deltaTime;
            Input.last = Input.held; Input.held = new HashSet<string>(Input.next);
            Input.wheel = Input.nextWheel; Input.nextWheel = 0;

            foreach (var b in behaviours.ToList())
                if (b.awoken && !b.started && b.enabled && Live(b)) { b.started = true; Call(b, "Start"); }
            StepPhysics();
            foreach (var b in behaviours.ToList())
                if (b.started && b.enabled && Live(b)) Call(b, "Update");
            foreach (var c in coroutines.ToList())
                if (!c.done && c.steppedFrame != frame && (c.resumeAt < 0 || Time.now + 1e-6 >= c.resumeAt)) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var d in doomed.Where(d => d.at <= Time.now + 1e-6).ToList()) { doomed.Remove(d); Remove(d.obj); }
        }

        static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

        internal static IEnumerable<Collider> Colliders() =>
            scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);

        internal static void Wake(GameObject go)
        {
            if (loading || !go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            foreach (var c in go.transform.children.ToList()) Wake(c.gameObject);
        }

        // Coroutines end when their owner's object is deactivated, as in Unity.
        internal static void Halt()
        {
            foreach (var c in coroutines.Where(c => !c.owner.gameObject.activeInHierarchy)) c.done = true;
        }

        static void Call(MonoBehaviour b, string message, object arg = null)
        {
            var m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, arg == null ? Type.EmptyTypes : new[] { arg.GetType() }, null);
            if (m == null) return;
            try
            {
                if (m.Invoke(b, arg == null ? null : new[] { arg }) is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        // An exception in a script is printed as one line and the loop goes on, as in Unity.
        static void Report(Exception e) => log(e.GetType().Name + ": " + e.Message + " (" + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ")");

        static void Send(GameObject go, string message, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Call(b, message, arg);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner && c.name == name)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            c.steppedFrame = frame;
            try { c.done = !c.routine.MoveNext(); }
            catch (Exception e) { Report(e); c.done = true; }
            c.resumeAt = !c.done && c.routine.Current is WaitForSeconds w ? Time.now + w.seconds : -1;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null) doomed.Add((obj, Time.now + delay));
        }

        static void Remove(Object obj)
        {
            if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b) behaviours.Remove(b);
                return;
            }
            var go = (GameObject)obj;
            if (go.destroyed) return;
            go.transform.parent?.children.Remove(go.transform);
            Erase(go);
        }

        static void Erase(GameObject go)
        {
            go.destroyed = true;
            scene.Remove(go);
            foreach (var c in go.components) { c.destroyed = true; if (c is MonoBehaviour b) behaviours.Remove(b); }
            foreach (var t in go.transform.children) Erase(t.gameObject);
        }

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in map.Values.OfType<Component>()) Relink(c, map);
            behaviours.AddRange(map.Values.OfType<MonoBehaviour>());
            Wake(copy);
            return map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)c.ShallowCopy();
                n.gameObject = go;
                n.OnCopied();
                go.components.Add(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        // Fields that point into the copied object now point at the copy's counterparts.
        static void Relink(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
                    else if (f.GetValue(c) is Object[] a && !(a is Material[]))
                    {
                        var b = (Object[])a.Clone();
                        for (int i = 0; i < b.Length; i++) if (b[i] != null && map.TryGetValue(b[i], out var m)) b[i] = m;
                        f.SetValue(c, b);
                    }
                }
        }

        static bool Body(Collider c) => c is CharacterController || c.gameObject.rigidbody != null;

        // A body is in contact with a box within Touch of it; Skin is how far it may go into a box
        // and still be held by it, so that rounding cannot let it through.
        const float Touch = 0.01f, Skin = 0.001f;

        // Contacts that scripts made since the last step count, even where the move then ends them;
        // then those that the move makes.
        static void StepPhysics()
        {
            var all = Colliders().ToList();
            var before = Touching(all).ToList();
            foreach (var rb in scene.Where(g => g.activeInHierarchy).Select(g => g.rigidbody).Where(r => r != null).ToList())
                Move(rb, all);

            var now = new HashSet<(Collider, Collider)>();
            foreach (var (a, b) in before.Concat(Touching(all)))
            {
                if (!now.Add((a, b))) continue;
                bool entered = !contacts.Contains((a, b));
                if (a.isTrigger || b.isTrigger)
                {
                    if (entered) { Send(a.gameObject, "OnTriggerEnter", b); Send(b.gameObject, "OnTriggerEnter", a); }
                    continue;
                }
                string message = entered ? "OnCollisionEnter" : "OnCollisionStay";
                Send(a.gameObject, message, new Collision { collider = b });
                Send(b.gameObject, message, new Collision { collider = a });
                if (!entered) continue;
                if (a is CharacterController) Send(a.gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = b });
                if (b is CharacterController) Send(b.gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = a });
            }
            contacts = now;
        }

        static IEnumerable<(Collider, Collider)> Touching(List<Collider> all)
        {
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject != b.gameObject && (Body(a) || Body(b)) && a.Overlaps(b, a.isTrigger || b.isTrigger ? 0 : Touch))
                        yield return (a, b);
                }
        }

        // Gravity (Unity's default 9.81) pulls on a free y axis; the body moves by its velocity, held
        // on frozen axes. It stops touching the first solid box it would go into, and loses its
        // velocity; a box it starts inside does not hold it.
        static void Move(Rigidbody rb, List<Collider> all)
        {
            var k = rb.constraints;
            if (rb.useGravity && (k & RigidbodyConstraints.FreezePositionY) == 0) rb.velocity.y -= 9.81f * Time.deltaTime;
            Vector3 v = rb.velocity;
            Vector3 d = new Vector3(
                (k & RigidbodyConstraints.FreezePositionX) != 0 ? 0 : v.x,
                (k & RigidbodyConstraints.FreezePositionY) != 0 ? 0 : v.y,
                (k & RigidbodyConstraints.FreezePositionZ) != 0 ? 0 : v.z) * Time.deltaTime;
            if (d.magnitude < 1e-7f) return;
            var own = rb.collider;
            float t = 1;
            bool stopped = false;
            if (own != null && own.enabled && !own.isTrigger)
                foreach (var c in all.Where(c => c.gameObject != rb.gameObject && !c.isTrigger && !c.Overlaps(own, -Skin)))
                {
                    float into = c.Enter(rb.transform.position, d, own.size / 2 - new Vector3(Skin, Skin, Skin));
                    if (into < 0 || into > 1) continue;
                    t = Math.Min(t, c.Enter(rb.transform.position, d, own.size / 2));
                    stopped = true;
                }
            rb.transform.position += d * t;
            if (stopped) rb.velocity = Vector3.zero;
        }
    }
}
