// Stands in for the Unity engine's player loop and scene: it builds the registered scene, sends the
// messages (Awake, OnEnable, Start, Update, OnTriggerEnter2D) by name whatever their access, runs
// coroutines and Invokes, clones objects and destroys them at the end of the frame. The example
// program and the tests drive it: they register the scene builder, hold keys and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal string method;
            internal int wakeFrame;
            internal float wakeTime;
        }

        static readonly Dictionary<int, Action> scenes = new();
        static readonly List<(float time, GameObject target)> destroys = new();
        static readonly List<Routine> routines = new();
        internal static readonly List<GameObject> objects = new();
        internal static int frame;

        // The objects of the running scene that are active and not destroyed.
        public static IEnumerable<GameObject> Live() => objects.Where(go => !go.destroyed && go.inScene && go.activeInHierarchy);

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        // Removes every object, builds the scene, then wakes what the builder made.
        internal static void LoadScene(int index)
        {
            objects.ForEach(Kill);
            objects.Clear();
            destroys.Clear();
            routines.Clear();
            Physics2D.Clear();
            scenes[index]();
            objects.Where(go => go.transform.parent is null).ToList().ForEach(Enable);
        }

        // Keeps an object out of the running scene, as a prefab is: only its clones enter it.
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        // Sets a serialized field by name, whatever its access, as the editor's inspector does.
        public static T Set<T>(this T target, string field, object value) where T : Object
        {
            FieldInfo info = null;
            for (var type = target.GetType(); info == null && type != null; type = type.BaseType)
                info = type.GetField(field, Members | BindingFlags.DeclaredOnly);
            if (info == null) throw new MissingFieldException(target.GetType().Name, field);
            info.SetValue(target, value);
            return target;
        }

        // One frame: Start for what has not started, the physics step, Update, then the coroutines and
        // Invokes that are due, and last the destroys.
        public static void Frame()
        {
            frame++;
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            Physics2D.Step();
            foreach (var b in Behaviours().Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy)) Send(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (frame < r.wakeFrame || Time.time < r.wakeTime - 1e-4f) continue;
                else if (r.method != null)
                {
                    routines.Remove(r);
                    Send(r.owner, r.method);
                }
                else if (!Advance(r)) routines.Remove(r);
            }
            foreach (var d in destroys.Where(d => Time.time >= d.time - 1e-4f).ToList())
            {
                destroys.Remove(d);
                d.target.transform.parent?.children.Remove(d.target.transform);
                Kill(d.target);
            }
            objects.RemoveAll(go => go.destroyed);
            Input.EndFrame();
        }

        static List<MonoBehaviour> Behaviours() => Live().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, message, arg);
        }

        // An exception in a message is reported and the frame goes on, as in the engine.
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            try
            {
                b.GetType().GetMethod(message, Members)?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{b.GetType().Name}.{message}: {e.InnerException.Message}");
            }
        }

        // Awake once and OnEnable each time an active object enters the running scene.
        internal static void Enable(GameObject go)
        {
            if (go.destroyed || !go.inScene || !go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled) Send(b, "OnEnable");
            }
            go.transform.children.ToList().ForEach(child => Enable(child.gameObject));
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body, string method, float delay)
        {
            var routine = new Routine { owner = owner, body = body, method = method, wakeFrame = frame + 1, wakeTime = Time.time + delay };
            if (body == null || Advance(routine)) routines.Add(routine);
        }

        // Runs to the next yield: null waits a frame, WaitForSeconds its time. False once finished.
        static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"{r.owner.GetType().Name} coroutine: {e.Message}");
                return false;
            }
            r.wakeFrame = frame + 1;
            r.wakeTime = Time.time + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }

        internal static void Destroy(GameObject target, float delay) => destroys.Add((Time.time + delay, target));

        // A destroyed object takes its children and components along.
        static void Kill(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.children.ForEach(child => Kill(child.gameObject));
        }

        // Clones the object with its children and components, copies the serialized fields, and points
        // references into the original at the clone's matching parts.
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var clone = Copy(original, map);
            foreach (var (source, copy) in map.Where(pair => pair.Key is Component).ToList())
                for (var type = source.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(Members | BindingFlags.DeclaredOnly))
                        if (!field.IsDefined(typeof(NonSerializedAttribute)) && (field.IsPublic || field.IsDefined(typeof(SerializeField)) || type.Assembly == typeof(Host).Assembly))
                            field.SetValue(copy, Remap(field.GetValue(source), map));
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Enable(clone);
            return clone;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1)) map[component] = copy.AddComponent(component.GetType());
            foreach (var child in source.transform.children)
            {
                var childCopy = Copy(child.gameObject, map).transform;
                childCopy.parent = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is not Object[] array) return value;
            var result = (Object[])Array.CreateInstance(array.GetType().GetElementType(), array.Length);
            for (int i = 0; i < array.Length; i++) result[i] = (Object)Remap(array[i], map);
            return result;
        }
    }
}
