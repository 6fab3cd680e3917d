/*
 * Stand-in for the Unity engine (not rebuilt): the scene's objects and their components. A host
 * delivers the engine's messages with SendMessage.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            // Removes the object from the scene at once, where Unity waits until the frame ends; a
            // component passed here stays, where Unity would remove it.
            if (obj is GameObject gameObject) GameObject.scene.Remove(gameObject);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => Debug.Log(message);
    }

    public class GameObject : Object
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        public readonly Transform transform = new Transform();
        public string tag = "Untagged";
        public bool activeSelf = true;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            scene.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Awake is not called here, unlike Unity, which runs it as the component is added; the
        /// host sends it later.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) =>
            scene.FirstOrDefault(o => o.activeSelf && o.tag == tag);

        /// <summary>Calls the named method, private ones too, on each component that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToArray())
            {
                var method = component.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null) continue;
                var args = method.GetParameters().Length == 0 ? null : new[] { value };
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Stays put when the parent moves, unlike Unity, where a child follows its parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        readonly List<Transform> children = new List<Transform>();
        Transform mParent;

        public Transform parent
        {
            get { return mParent; }
            set
            {
                mParent?.children.Remove(this);
                mParent = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        /// <summary>A world point in this transform's space (no scale here).</summary>
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var euler = rotation.eulerAngles * (System.MathF.PI / 180);
            var turn = System.Numerics.Quaternion.CreateFromYawPitchRoll(euler.y, euler.x, euler.z);
            var offset = point - position;
            var local = System.Numerics.Vector3.Transform(
                new System.Numerics.Vector3(offset.x, offset.y, offset.z), System.Numerics.Quaternion.Inverse(turn));
            return new Vector3(local.X, local.Y, local.Z);
        }
    }
}
