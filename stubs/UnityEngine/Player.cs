// Stand-in for the Unity player: the frame loop (messages, invokes, coroutines, tweens, trigger
// contacts, destroys, level loads), scene and prefab registration, and the player's input and screen
// as calls and as typed commands (tap, key, wait, event, dialog, show, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>
        /// Every frame lasts exactly this long, so deltaTime is fixed at 1/30 s times timeScale,
        /// where Unity measures real frame time.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        internal static List<GameObject> world = new List<GameObject>();
        internal static List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static List<Pending> routines = new List<Pending>();
        internal static List<Func<bool>> tickers = new List<Func<bool>>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static List<KeyValuePair<string, Action<bool>>> questions = new List<KeyValuePair<string, Action<bool>>>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static bool loading;
        static int loads;
        internal static string pendingLevel;

        /// <summary>Where the player's screen is printed.</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>Every exception a script threw, in order.</summary>
        public static List<Exception> errors = new List<Exception>();
        public static string scene;
        public static bool quit;

        internal class Pending
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public float at;
            public readonly float repeat;
            public IEnumerator routine;
            public Pending(MonoBehaviour owner, string method, float at, float repeat)
            {
                this.owner = owner; this.method = method; this.at = at; this.repeat = repeat;
            }
        }

        static readonly Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();

        /// <summary>A fresh world: every static of the given assemblies (and of this one) back to its first value.</summary>
        public static void Reset(params Assembly[] assemblies)
        {
            TextWriter output = Out;
            if (initial.Count == 0)
            {
                List<Assembly> all = new List<Assembly>(assemblies) { typeof(Player).Assembly };
                foreach (Assembly assembly in all)
                    foreach (Type type in assembly.GetTypes())
                    {
                        if (type.ContainsGenericParameters) continue;
                        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                        foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!f.IsInitOnly && !f.IsLiteral) initial[f] = Copy(f.GetValue(null));
                    }
            }
            foreach (KeyValuePair<FieldInfo, object> pair in initial) pair.Key.SetValue(null, Copy(pair.Value));
            Out = output;
        }

        /// <summary>Arrays and collections are copied, so that a reset gives back their first contents.</summary>
        static object Copy(object value)
        {
            if (value is Array array) return array.Clone();
            if (value is string || !(value is IEnumerable) || !value.GetType().IsGenericType) return value;
            object copy = Activator.CreateInstance(value.GetType());
            if (copy is IList list) foreach (object item in (IEnumerable)value) list.Add(item);
            return copy;
        }

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }
        public static void RegisterResource(string path, Object prefab) { resources[path] = prefab; }
        internal static Object Resource(string path) { Object o; return resources.TryGetValue(path, out o) ? o : null; }

        /// <summary>Takes a built object out of the scene: it becomes a prefab that only Instantiate copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            foreach (Transform child in go.transform) Prefab(child.gameObject);
            world.Remove(go);
            return go;
        }

        /// <summary>Builds objects as a scene file would: fields are set first, Awake and OnEnable follow.</summary>
        public static void Build(Action builder)
        {
            loading = true;
            try { builder(); } finally { loading = false; }
            foreach (GameObject go in world.ToArray()) if (go.transform.parent is null) Enable(go);
        }

        internal static void Enable(GameObject go)
        {
            if (loading || go.asset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb is null || mb.destroyed) continue;
                if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                if (mb._enabled && !mb.live && go.activeInHierarchy) { mb.live = true; Call(mb, "OnEnable"); }
            }
            foreach (Transform child in go.transform) Enable(child.gameObject);
        }

        internal static void Disable(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) Disable(mb);
            foreach (Transform child in go.transform) Disable(child.gameObject);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.live) return;
            mb.live = false;
            Call(mb, "OnDisable");
        }

        internal static GameObject Clone(GameObject source)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, null, map);
            // Only public instance fields are copied; Unity's Instantiate also copies private
            // fields marked SerializeField, and gives the copy its own instance of each
            // serializable class, which CloneValue here passes on shared.
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                            if (!f.IsInitOnly) f.SetValue(pair.Value, CloneValue(f.GetValue(pair.Key), map));
            return root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            // The copy keeps the prefab's name, whereas Unity names an instantiated root
            // NAME(Clone).
            GameObject go = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            if (!(parent is null)) { go.transform._parent = parent; parent.children.Add(go.transform); }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>References into the copied hierarchy point at the copies; lists and arrays are copied.</summary>
        static object CloneValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CloneValue(item, map));
                return copy;
            }
            return value;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a method found by name, as Unity sends its messages; an exception is printed and the frame goes on.</summary>
        internal static bool Call(object target, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m;
            if (!methods.TryGetValue((target.GetType(), name), out m))
            {
                for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
                methods[(target.GetType(), name)] = m;
            }
            if (m == null) return false;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { withArg ? arg : null });
            }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
            return true;
        }

        static void Fail(Exception e)
        {
            errors.Add(e);
            Print(e.ToString());
        }

        public static void Print(string line) { Out.WriteLine(line); }

        /// <summary>One frame of 1/30 s: Start, Update, invokes, coroutines and tweens, triggers, destroys, a level load.</summary>
        public static void Frame()
        {
            keys = nextKeys;
            nextKeys = new HashSet<KeyCode>();
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour mb in behaviours)
                if (!mb.started && mb.live && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in behaviours)
                if (mb.started && mb.live && !mb.destroyed) Call(mb, "Update");
            Time.time += Time.deltaTime;
            RunInvokes();
            foreach (Pending p in routines.ToArray())
                if (p.at <= Time.time) { routines.Remove(p); Step(p); }
            foreach (Func<bool> tick in tickers.ToArray())
                if (!tick()) tickers.Remove(tick);
            // Triggers are checked once per frame after Update, invokes and coroutines, whereas
            // Unity detects 2D contacts in its physics steps before Update.
            Triggers();
            foreach (KeyValuePair<float, Object> d in destroys.ToArray())
                if (d.Key <= Time.time) { destroys.Remove(d); Remove(d.Value); }
            if (pendingLevel != null) LoadLevel();
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in world)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb && mb.live) list.Add(mb);
            return list;
        }

        static void RunInvokes()
        {
            while (true)
            {
                Pending next = null;
                foreach (Pending p in invokes) if (p.at <= Time.time && (next == null || p.at < next.at)) next = p;
                if (next == null) return;
                if (next.owner == null) { invokes.Remove(next); continue; }
                if (next.repeat > 0) next.at += next.repeat; else invokes.Remove(next);
                Call(next.owner, next.method);
            }
        }

        /// <summary>Runs a coroutine to its next yield; coroutines end with their object's deactivation.</summary>
        internal static void Step(Pending p)
        {
            if (p.owner == null || !p.owner.gameObject.activeInHierarchy) return;
            try
            {
                if (!p.routine.MoveNext()) return;
            }
            catch (Exception e) { Fail(e); return; }
            WaitForSeconds wait = p.routine.Current as WaitForSeconds;
            // Any yield other than WaitForSeconds, including the Coroutine of a nested
            // StartCoroutine, resumes on the next frame's pass; Unity would wait for the nested
            // routine to finish.
            p.at = Time.time + (wait == null ? 0f : wait.seconds);
            routines.Add(p);
        }

        static void Triggers()
        {
            List<Collider2D> boxes = new List<Collider2D>();
            foreach (GameObject go in world)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider2D box && box._enabled) boxes.Add(box);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Collider2D a = boxes[i], b = boxes[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    Vector2 sa = a.Size, sb = b.Size;
                    // Overlap is tested as axis-aligned boxes around transform positions only: no
                    // rotation, offset, isTrigger flag or Rigidbody2D is needed, though Unity's
                    // OnTriggerEnter2D depends on all of them, and no exit or stay messages
                    // follow. Two 1x1 boxes 0.9 apart on x and level on y overlap, since 0.9 * 2 <
                    // 1 + 1.
                    if (Math.Abs(d.x) * 2 >= sa.x + sb.x || Math.Abs(d.y) * 2 >= sa.y + sb.y) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    foreach (Component c in a.gameObject.components.ToArray()) if (c is MonoBehaviour) Call(c, "OnTriggerEnter2D", b, true);
                    foreach (Component c in b.gameObject.components.ToArray()) if (c is MonoBehaviour) Call(c, "OnTriggerEnter2D", a, true);
                }
            contacts = now;
        }

        static void Remove(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go is null)
            {
                Component c = (Component)obj;
                if (c is MonoBehaviour mb) Disable(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (go.activeInHierarchy) Disable(go);
            if (!(go.transform.parent is null)) go.transform.parent.children.Remove(go.transform);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            world.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void LoadLevel()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in world.ToArray())
                if (go.transform.parent is null && !go.kept) Remove(go);
            invokes.RemoveAll(p => p.owner == null);
            scene = name;
            loads++;
            Print("scene " + name);
            Build(scenes[name]);
        }

        /// <summary>Opens a native question; the player answers it with Answer (typed: dialog yes|no).</summary>
        public static void Ask(string text, Action<bool> answer)
        {
            questions.Add(new KeyValuePair<string, Action<bool>>(text, answer));
            Print("dialog: " + text + " [dialog yes|no]");
        }

        public static void Answer(bool yes)
        {
            if (questions.Count == 0) { Print("no open dialog"); return; }
            Action<bool> answer = questions[0].Value;
            questions.RemoveAt(0);
            try { answer(yes); } catch (Exception e) { Fail(e); }
            Settle();
        }

        /// <summary>One frame, and one more when it loaded a scene, so that the new scene has started.</summary>
        static void Settle()
        {
            int before = loads;
            Frame();
            if (loads != before) Frame();
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        public static void Key(KeyCode key)
        {
            nextKeys.Add(key);
            Settle();
        }

        /// <summary>Taps the n-th active object of that name (1 = the first): its tk2dUIItem or tk2dButton is clicked.</summary>
        public static bool Tap(string name, int n = 1)
        {
            GameObject go = Active(name, n);
            if (go == null) return false;
            BoxCollider box = go.GetComponent<BoxCollider>();
            if (box != null && !box.enabled) { Print(name + " does not respond"); return false; }
            tk2dUIItem item = go.GetComponent<tk2dUIItem>();
            tk2dButton button = go.GetComponent<tk2dButton>();
            if (item != null) (item.sendMessageTarget ?? go).SendMessage(item.SendMessageOnClickMethodName, item);
            else if (button != null && button.targetObject != null) button.targetObject.SendMessage(button.messageName, button);
            else { Print(name + " is not a button"); return false; }
            Settle();
            return true;
        }

        /// <summary>Fires an animation event: the clips are art, so the event is sent by name.</summary>
        public static void Event(string name, string method)
        {
            GameObject go = Active(name, 1);
            if (go == null) return;
            go.SendMessage(method);
            Settle();
        }

        public static GameObject Active(string name, int n = 1)
        {
            foreach (GameObject go in world)
                if (go.name == name && go.activeInHierarchy && --n == 0) return go;
            Print("no active " + name);
            return null;
        }

        /// <summary>Prints the active root objects, or one object's active subtree with texts and sprites.</summary>
        public static void Show(string name = null)
        {
            if (name == null)
            {
                foreach (GameObject go in world)
                    if (go.transform.parent is null && go.activeInHierarchy) Print(Describe(go));
                return;
            }
            GameObject target = Active(name);
            if (target != null) ShowTree(target, "");
        }

        static void ShowTree(GameObject go, string indent)
        {
            Print(indent + Describe(go));
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) ShowTree(child.gameObject, indent + "  ");
        }

        static string Describe(GameObject go)
        {
            string line = go.name;
            tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
            tk2dSprite sprite = go.GetComponent<tk2dSprite>();
            if (text != null) line += " \"" + text.text + "\"";
            if (sprite != null && sprite.spriteName != null) line += " [" + sprite.spriteName + "]";
            int count = 0;
            foreach (Transform child in go.transform) if (child.gameObject.activeSelf) count++;
            return count > 0 ? line + " (" + count + ")" : line;
        }

        /// <summary>Carries out one typed command; false after quit.</summary>
        public static bool Command(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            switch (words[0])
            {
                case "tap": if (words.Length > 1) Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 1); break;
                case "key": if (words.Length > 1) Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
                case "wait": if (words.Length > 1) Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                case "event": if (words.Length > 2) Event(words[1], words[2]); break;
                case "dialog": Answer(words.Length > 1 && words[1] == "yes"); break;
                case "show": Show(words.Length > 1 ? words[1] : null); break;
                case "quit": quit = true; break;
                default: Print("commands: tap NAME [N], key NAME, wait SECONDS, event NAME METHOD, dialog yes|no, show [NAME], quit"); break;
            }
            return !quit;
        }
    }
}
