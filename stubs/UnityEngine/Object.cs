// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only what the game calls, brought to life by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;
        static Object Live(Object o) => o is null || o.destroyed ? null : o;

        /// <summary>
        /// This stub casts to GameObject, so passing a component throws, while Unity's Destroy
        /// accepts any Object.
        /// </summary>
        public static void Destroy(Object obj) => PlayerLoop.destroys.Add((GameObject)obj);
        public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).keep = true;

        public static GameObject Instantiate(GameObject original)
        {
            PlayerLoop.building = true;
            GameObject clone = Clone(original, null);
            PlayerLoop.building = false;
            PlayerLoop.Wake(clone);
            return clone;
        }

        // Copies the object with its children and its components' field values.
        static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject clone = new GameObject(original.name);
            if (parent != null)
            {
                clone.transform.parent = parent;
            }
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.rotation = original.transform.rotation;
            clone.tag = original.tag;
            clone.SetActive(original.activeSelf);
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component copy = clone.AddComponent(component.GetType());
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Every instance field is copied, private ones included, and references still
                    // point at the original's objects; Unity copies serialized fields only and
                    // remaps references inside the copied hierarchy to the copies.
                    field.SetValue(copy, field.GetValue(component));
                }
            }
            for (int i = 0; i < original.transform.childCount; i++)
            {
                Clone(original.transform.GetChild(i).gameObject, clone.transform);
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, prefab;
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.roots.Add(this);
            transform = (Transform)AddComponent(typeof(Transform));
        }

        public bool activeInHierarchy => activeSelf && !destroyed
            && (transform.parent is null ? !prefab : transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => PlayerLoop.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            if (!value)
            {
                PlayerLoop.Sleep(this);
            }
            activeSelf = value;
            PlayerLoop.Wake(this);
        }

        public Component AddComponent(Type type)
        {
            Component.adding = this;
            Component component = (Component)Activator.CreateInstance(type);
            components.Add(component);
            if (component is Behaviour behaviour)
            {
                PlayerLoop.Enable(behaviour);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    }

    public class Component : Object
    {
        internal static GameObject adding;
        private readonly GameObject owner = adding;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag => owner.tag;
        public T GetComponent<T>() => owner.GetComponent<T>();
        public override string ToString() => owner.name;
    }

    public class Behaviour : Component
    {
        private bool is_enabled = true;
        internal bool awoken, live, started;

        public bool enabled
        {
            get => is_enabled;
            set
            {
                if (value == is_enabled)
                {
                    return;
                }
                is_enabled = value;
                if (value)
                {
                    PlayerLoop.Enable(this);
                }
                else if (live)
                {
                    live = false;
                    PlayerLoop.Send(this, "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Step(new PlayerLoop.Routine { owner = this, body = routine });

        public void InvokeRepeating(string methodName, float time, float repeatRate)
            => PlayerLoop.invokes.Add(new PlayerLoop.Repeat { owner = this, method = methodName, next = PlayerLoop.time + time, rate = repeatRate });
    }

    public class Transform : Component
    {
        private Transform parent_transform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;

        public Transform parent
        {
            get => parent_transform;
            set
            {
                // Setting parent here keeps localPosition, so the world position changes, whereas
                // Unity keeps the world position.
                if (parent_transform is null) PlayerLoop.roots.Remove(gameObject); else parent_transform.children.Remove(this);
                parent_transform = value;
                if (value is null) PlayerLoop.roots.Add(gameObject); else value.children.Add(this);
            }
        }

        public Vector3 position
        {
            // In this stub, world position is the parent's position plus the local position,
            // ignoring the parent's rotation and scale, which Unity applies.
            get => parent_transform is null ? localPosition : parent_transform.position + localPosition;
            set => localPosition = parent_transform is null ? value : value - parent_transform.position;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);
    }
}
