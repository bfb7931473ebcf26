// Stand-in for the Unity engine's objects: game objects in the world, their components and the scripts on them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        public string name;

        public int GetInstanceID()
        {
            return id;
        }

        // Takes a game object and its children out of the world.
        public static void Destroy(Object obj)
        {
            // The object and its children leave the world at once here, and only a GameObject is
            // accepted; Unity's Destroy takes components too and waits until after the current
            // Update loop.
            Engine.objects.RemoveAll(o => Engine.Within(o, (GameObject)obj));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.kept.Add(target as GameObject ?? ((Component)target).gameObject);
        }

        public static Object FindObjectOfType(System.Type type)
        {
            // Components of inactive objects are found too; Unity's FindObjectOfType returns only
            // active ones.
            return Engine.Components<Component>().Find(type.IsInstanceOfType);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Light light
        {
            get { return GetComponent<Light>(); }
        }

        // An object is active only if its parents are.
        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
            // scripts.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Reaches every script of an active object, enabled or not.
        public void SendMessage(string methodName, object value)
        {
            if (activeInHierarchy)
                foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) Engine.Send(b, methodName, value);
        }

        public static GameObject Find(string name)
        {
            // Inactive objects are found too; Unity's GameObject.Find returns only active ones.
            return Engine.objects.Find(o => o.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.Find(o => o.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // The components of the object and of all its children.
        public T[] GetComponentsInChildren<T>()
        {
            return Engine.objects.Where(o => Engine.Within(o, gameObject)).SelectMany(o => o.GetComponents<T>()).ToArray();
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        // Its children in the world.
        public IEnumerator GetEnumerator()
        {
            return Engine.objects.Where(o => o.transform.parent == this).Select(o => o.transform).GetEnumerator();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        internal bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }
    }
}
