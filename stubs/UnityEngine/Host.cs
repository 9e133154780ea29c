// Stand-in for the Unity engine (not Unity itself): the player loop that a host steps frame by
// frame, lifecycle messages sent by name, coroutines, Invoke, cloning, destroying and scene loads;
// with Time, Input, Camera, Debug, PlayerPrefs, Resources and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>The host's side of the stand-in: scene builders and the frame step.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        private static readonly List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        private static bool building;
        internal static string pendingScene;
        internal static string sceneName = "";

        /// <summary>Names the builder that SceneManager.LoadScene calls for a scene.</summary>
        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        /// <summary>Runs frames of Time.deltaTime each: Starts, Updates, coroutines, Invokes,
        /// trigger checks, destroys, then a pending scene load.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.frameCount++;
                // Time advances by a fixed sixtieth of a second per frame, so Time.time is 1.5
                // after 90 frames. Unity's time follows the real clock.
                Time.time = Time.frameCount / 60f;
                RunStarts();
                // Only Update is sent in this loop. Unity also calls FixedUpdate and LateUpdate,
                // which are not sent here.
                foreach (var behaviour in behaviours.ToArray())
                    if (behaviour.started && behaviour.isActiveAndEnabled && !behaviour.destroyed)
                        Send(behaviour, "Update");
                foreach (var coroutine in coroutines.ToArray())
                    if (!coroutine.done && Time.frameCount >= coroutine.resumeFrame && Time.time >= coroutine.resumeTime - 1e-4f)
                        Advance(coroutine);
                coroutines.RemoveAll(c => c.done);
                foreach (var invoke in invokes.ToArray())
                    if (Time.time >= invoke.Item3 - 1e-4f)
                    {
                        invokes.Remove(invoke);
                        if (!invoke.Item1.destroyed)
                            Send(invoke.Item1, invoke.Item2);
                    }
                CheckTriggers();
                foreach (var entry in destroys.ToArray())
                    if (Time.time >= entry.Item2 - 1e-4f)
                    {
                        destroys.Remove(entry);
                        DestroyNow(entry.Item1);
                    }
                if (pendingScene != null)
                    LoadNow();
            }
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var behaviour in behaviours.ToArray())
                    if (!behaviour.started && behaviour.awoken && behaviour.isActiveAndEnabled && !behaviour.destroyed)
                    {
                        behaviour.started = any = true;
                        Send(behaviour, "Start");
                    }
            }
        }

        private static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            Action builder;
            // The name must equal a registered string exactly. Unity accepts either a scene's name
            // or its path.
            if (!builders.TryGetValue(name, out builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && !go.dontDestroyOnLoad)
                    DestroyNow(go);
            sceneName = name;
            int first = objects.Count;
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (var go in objects.Skip(first).ToArray())
                if (go.activeInHierarchy)
                    RefreshObject(go);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>A new component whose serialized lists, arrays and strings are empty, never
        /// null, as after Unity's serializer.</summary>
        internal static Component CreateComponent(Type type)
        {
            var component = Construct(type);
            for (; type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && field.GetValue(component) == null)
                    {
                        if (field.FieldType.IsArray)
                            field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                        else if (field.FieldType == typeof(string))
                            field.SetValue(component, "");
                        else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                            field.SetValue(component, Activator.CreateInstance(field.FieldType));
                    }
            return component;
        }

        private static Component Construct(Type type)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var constructor = type.GetConstructor(all, null, Type.EmptyTypes, null);
            if (constructor != null)
                return (Component)constructor.Invoke(null);
            // A class with only constructors that take arguments is still created, as Unity does.
            object instance = RuntimeHelpers.GetUninitializedObject(type);
            for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
            {
                var baseConstructor = baseType.GetConstructor(all, null, Type.EmptyTypes, null);
                if (baseConstructor != null)
                {
                    baseConstructor.Invoke(instance, null);
                    break;
                }
            }
            return (Component)instance;
        }

        internal static void OnComponentAdded(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour == null)
                return;
            behaviours.Add(behaviour);
            if (component.gameObject.activeInHierarchy)
                RefreshObject(component.gameObject);
        }

        internal static void OnEnabledChanged(Behaviour component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && behaviour.awoken && component.gameObject.activeInHierarchy)
                RefreshObject(component.gameObject);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable after an object or its parent changed.</summary>
        internal static void Refresh(GameObject go)
        {
            RefreshObject(go);
            foreach (var child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        private static void RefreshObject(GameObject go)
        {
            if (building || go.destroyed)
                return;
            foreach (var component in go.components.ToArray())
            {
                var behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour.destroyed)
                    continue;
                if (go.activeInHierarchy)
                {
                    if (!behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Send(behaviour, "Awake");
                    }
                    if (behaviour.enabled && !behaviour.onEnableSent && go.activeInHierarchy)
                    {
                        behaviour.onEnableSent = true;
                        Send(behaviour, "OnEnable");
                    }
                    else if (!behaviour.enabled && behaviour.onEnableSent)
                    {
                        behaviour.onEnableSent = false;
                        Send(behaviour, "OnDisable");
                    }
                }
                else
                {
                    if (behaviour.onEnableSent)
                    {
                        behaviour.onEnableSent = false;
                        Send(behaviour, "OnDisable");
                    }
                    StopCoroutines(behaviour);
                }
            }
        }

        private static void StopCoroutines(MonoBehaviour behaviour)
        {
            foreach (var coroutine in coroutines)
                if (coroutine.owner == behaviour)
                    coroutine.done = true;
        }

        /// <summary>Calls a message by name, private and inherited ones included.</summary>
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            string key = behaviour.GetType().FullName + "." + message + args.Length;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (var type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            if (method == null)
                return;
            try { method.Invoke(behaviour, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Advance(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutine.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                coroutine.done = true;
                Debug.LogException(e);
                return;
            }
            // Only WaitForSeconds delays a coroutine. Any other yielded value resumes it on the
            // next frame, a nested IEnumerator or Coroutine included, whereas Unity waits for a
            // nested routine to finish.
            var wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeFrame = Time.frameCount + 1;
            coroutine.resumeTime = wait == null ? 0 : Time.time + wait.seconds;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj != null)
                destroys.Add(Tuple.Create(obj, Time.time + delay));
        }

        /// <summary>Destroys an object with its children, or one component.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            // Neither branch sends OnDestroy, which Unity sends to each destroyed behaviour; only
            // OnDisable is sent here.
            var go = obj as GameObject;
            if (go == null)
            {
                var component = (Component)obj;
                var behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    if (behaviour.onEnableSent)
                        Send(behaviour, "OnDisable");
                    StopCoroutines(behaviour);
                    behaviours.Remove(behaviour);
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            DisableTree(go);
            foreach (var child in go.transform.children.ToArray())
                DestroyNow(child.gameObject);
            foreach (var component in go.components.ToArray())
                if (!(component is Transform))
                    DestroyNow(component);
            go.transform.destroyed = go.destroyed = true;
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            objects.Remove(go);
        }

        /// <summary>Every behaviour of a hierarchy gets OnDisable before any is destroyed.</summary>
        private static void DisableTree(GameObject go)
        {
            foreach (var behaviour in go.GetComponents<MonoBehaviour>())
                if (behaviour.onEnableSent)
                {
                    behaviour.onEnableSent = false;
                    Send(behaviour, "OnDisable");
                }
            foreach (var child in go.transform.children.ToArray())
                DisableTree(child.gameObject);
        }

        private static void CheckTriggers()
        {
            var colliders = new List<Collider2D>();
            foreach (var go in objects)
                if (go.activeInHierarchy)
                    colliders.AddRange(go.GetComponents<Collider2D>().Where(c => c.enabled));
            var now = new HashSet<Tuple<Collider2D, Collider2D>>();
            // Overlap is tested on bounding boxes, so a circle acts as its square, and no
            // Rigidbody2D is needed. Unity tests the real shapes, needs a Rigidbody2D on one side
            // and also sends OnTriggerStay2D each frame, which is not sent here.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].gameObject != colliders[j].gameObject
                        && colliders[i].bounds.Intersects(colliders[j].bounds))
                        now.Add(Tuple.Create(colliders[i], colliders[j]));
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToArray())
                SendPair(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
                SendPair(pair, "OnTriggerExit2D");
            touching.Clear();
            touching.UnionWith(now);
        }

        private static void SendPair(Tuple<Collider2D, Collider2D> pair, string message)
        {
            foreach (var behaviour in pair.Item1.gameObject.GetComponents<MonoBehaviour>())
                Send(behaviour, message, pair.Item2);
            foreach (var behaviour in pair.Item2.gameObject.GetComponents<MonoBehaviour>())
                Send(behaviour, message, pair.Item1);
        }

        /// <summary>Clones a whole hierarchy: each component anew, its public and serialized
        /// fields copied, references inside the hierarchy pointed at their clones.</summary>
        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> placement) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            var clone = CloneTree(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            clone.name = source.name + "(Clone)";
            if (placement != null)
            {
                clone.transform.SetParent(parent, true);
                clone.transform.position = placement.Item1;
                clone.transform.rotation = placement.Item2;
            }
            else if (parent != null)
                clone.transform.SetParent(parent, worldPositionStays);
            else
            {
                clone.transform.position = source.transform.position;
                clone.transform.rotation = source.transform.rotation;
            }
            building = wasBuilding;
            foreach (var go in map.Values.OfType<GameObject>().ToArray())
                if (!building && go.activeInHierarchy)
                    RefreshObject(go);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name);
            map[source] = clone;
            clone.layer = source.layer;
            clone.SetActive(source.activeSelf);
            clone.components.Clear();
            foreach (var component in source.components)
            {
                var copy = CreateComponent(component.GetType());
                clone.Attach(copy);
                map[component] = copy;
                var behaviour = copy as MonoBehaviour;
                if (behaviour != null)
                    behaviours.Add(behaviour);
                if (component is Behaviour)
                    ((Behaviour)copy).enabled = ((Behaviour)component).enabled;
                var rect = component as RectTransform;
                if (rect != null)
                    ((RectTransform)copy).sizeDelta = rect.sizeDelta;
            }
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (; type != null && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) || field.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    object value;
                    if (TryCopyValue(field.GetValue(from), map, out value))
                        field.SetValue(to, value);
                }
        }

        private static bool TryCopyValue(object value, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType)
                return true;
            if (value is Delegate)
                return false;
            var unityObject = value as Object;
            if (unityObject != null)
            {
                Object mapped;
                if (map.TryGetValue(unityObject, out mapped))
                    copy = mapped;
                return true;
            }
            var array = value as Array;
            if (array != null)
            {
                var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element;
                    TryCopyValue(array.GetValue(i), map, out element);
                    newArray.SetValue(element, i);
                }
                copy = newArray;
                return true;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var newList = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    object element;
                    TryCopyValue(item, map, out element);
                    newList.Add(element);
                }
                copy = newList;
                return true;
            }
            if (!value.GetType().IsDefined(typeof(SerializableAttribute), false))
                return false;
            copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
            CopyFields(value, copy, value.GetType(), map);
            return true;
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at 1/60 however long a frame takes, while Unity measures the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        /// <summary>Set by the host to where its pointer is.</summary>
        public static Vector3 mousePosition { get; set; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in Host.objects)
                    if (go.activeInHierarchy && go.GetComponent<Camera>() != null && go.GetComponent<Camera>().enabled)
                        return go.GetComponent<Camera>();
                return null;
            }
        }

        /// <summary>Screen and world are the same, one to one.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class Debug
    {
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("error: " + exception); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory and are lost when the process ends. Unity's PlayerPrefs are saved
        /// to disk and survive restarts.
        /// </summary>
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { int v; return values.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Resources
    {
        private static Dictionary<string, string> files;
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Text from Resources/path.txt, sprites from Resources/path.png, case ignored;
        /// null when there is no such file.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Text is looked up only as .txt and every other type only as .png. Unity also finds
            // text assets such as .json or .bytes and images in other formats.
            string key = path.Replace('\\', '/').ToLowerInvariant() + (typeof(T) == typeof(TextAsset) ? ".txt" : ".png");
            Object asset;
            if (loaded.TryGetValue(key, out asset))
                return asset as T;
            if (files == null)
            {
                string root = Path.Combine(AppContext.BaseDirectory, "Resources");
                files = new Dictionary<string, string>();
                if (Directory.Exists(root))
                    foreach (var file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                        files[Path.GetRelativePath(root, file).Replace('\\', '/').ToLowerInvariant()] = file;
            }
            string found;
            if (!files.TryGetValue(key, out found))
                return null;
            if (typeof(T) == typeof(TextAsset))
                asset = new TextAsset { text = File.ReadAllText(found), name = Path.GetFileNameWithoutExtension(found) };
            else
            {
                byte[] png = File.ReadAllBytes(found);
                int width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
                int height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
                // Any type other than TextAsset is built as a Sprite, so asking for a type that a
                // Sprite is not gives null. Pixels per unit and pivot are fixed at 100 and the
                // centre, where Unity takes them from the import settings.
                asset = Sprite.Create(new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100);
                asset.name = Path.GetFileNameWithoutExtension(found);
            }
            loaded[key] = asset;
            return asset as T;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get { return Host.sceneName; } }

        public GameObject[] GetRootGameObjects()
        {
            // Root objects kept by DontDestroyOnLoad are included. Unity moves those to a separate
            // scene and leaves them out.
            return Host.objects.Where(go => go.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: every object that is not kept is destroyed and
        /// the host's builder for the name runs.</summary>
        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene(); }
    }
}
