// Stands in for the Unity engine: Object, Component, Behaviour, MonoBehaviour and GameObject, with
// only the members the game scripts call and the level builder needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object equals null and converts to false, as in the engine.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a && b ? ReferenceEquals(a, b) : (bool)a == (bool)b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) =>
            Host.Clone(original, original.transform.position, original.transform.rotation);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Host.Clone(original, position, rotation);
        public static void Destroy(GameObject obj, float t = 0) => Host.Destroy(obj, t);
        public static T FindObjectOfType<T>() where T : Object =>
            Host.Live().SelectMany(go => go.components).OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Here this is a plain field, so changing it sends no OnEnable or OnDisable message,
        /// unlike Unity's enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null, 0);
        public void Invoke(string methodName, float time) => Host.StartCoroutine(this, null, methodName, time);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool activeSelf = true;
        // A prefab stays out of the running scene; its clones enter it.
        internal bool prefab;
        internal readonly List<Component> components = new();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { owner = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        internal bool inScene => transform.parent is null ? !prefab : transform.parent.owner.inScene;
        internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.owner.activeInHierarchy);

        /// <summary>
        /// Turning an object off here only clears the flag and sends no OnDisable, as Unity would.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) Host.Enable(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.owner = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.Live().FirstOrDefault(go => go.tag == tag);
    }
}
