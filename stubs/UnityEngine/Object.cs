// Stand-in for the Unity engine: objects, components, behaviours and transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using Q = System.Numerics.Quaternion;
using N = System.Numerics.Vector3;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj)
        {
            // Only GameObjects can be destroyed in this stub; passing a component fails the cast.
            // Unity instead removes just that component.
            Engine.destroying.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Scene scene => Root().kept ? new Scene("DontDestroyOnLoad", -1) : SceneManager.GetActiveScene();

        internal GameObject Root() => ReferenceEquals(transform.parent, null) ? this : transform.parent.gameObject.Root();

        public void SetActive(bool value)
        {
            // Activation here sends only Awake, and only once. Unity also sends OnEnable, and
            // OnDisable on deactivation.
            activeSelf = value;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                {
                    behaviour.Wake();
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Wake();
            }
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        bool awake;
        internal bool started;

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Engine.Send(this, "Awake");
            }
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        Q rotation = Q.Identity;

        public Transform parent { get; private set; }
        public Vector3 right => Turn(new N(1f, 0f, 0f));
        public Vector3 up => Turn(new N(0f, 1f, 0f));
        public Vector3 forward => Turn(new N(0f, 0f, 1f));

        public void SetParent(Transform p)
        {
            // Here a parent only affects activeInHierarchy and Root. Positions stay world values
            // and do not follow the parent, unlike Unity.
            parent = p;
        }

        public void Rotate(Vector3 eulers)
        {
            const float rad = System.MathF.PI / 180f;
            rotation = rotation * Q.CreateFromYawPitchRoll(eulers.y * rad, eulers.x * rad, eulers.z * rad);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Vector3 a = axis.normalized;
            Q turn = Q.CreateFromAxisAngle(new N(a.x, a.y, a.z), angle * System.MathF.PI / 180f);
            Vector3 offset = position - point;
            N moved = N.Transform(new N(offset.x, offset.y, offset.z), turn);
            position = point + new Vector3(moved.X, moved.Y, moved.Z);
            rotation = turn * rotation;
        }

        Vector3 Turn(N axis)
        {
            N v = N.Transform(axis, rotation);
            return new Vector3(v.X, v.Y, v.Z);
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class RangeAttribute : System.Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
