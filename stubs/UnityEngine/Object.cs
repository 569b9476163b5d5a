// Stand-in for the Unity engine (a host that can't run here): Object and GameObject, with only the
// members that the game calls. No physics, no drawing, no sound.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// True for a live object, false for null or a destroyed one.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj.destroyed;
        }

        /// <summary>
        /// Carried out at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.destroys.Add(obj);
        }

        public static Object Instantiate(Object original)
        {
            // A component passed here throws on the cast. Unity instead copies its GameObject and
            // returns the copied component.
            GameObject copy = ((GameObject)original).Copy(null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.scene.Where(go => go.live).SelectMany(go => go.components).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public Transform transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
                Engine.scene.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        internal bool live => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.live);

        public Collider2D collider2D => GetComponent<Collider2D>();

        public Renderer renderer => GetComponent<Renderer>();

        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

        public void SetActive(bool value)
        {
            // Only sets the flag. Unity also sends OnEnable or OnDisable to the behaviours.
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

        /// <summary>
        /// Awake runs at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake runs even on an inactive object. Unity delays it until first activation.
            return (T)Attach(new T());
        }

        public static GameObject Find(string name)
        {
            return Engine.scene.FirstOrDefault(go => go.live && go.name == name);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                behaviour.Send(methodName, value);
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            (component as MonoBehaviour)?.Send("Awake");
            return component;
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            foreach (Component component in components.Where(component => component != transform))
                copy.Attach(component.Clone());
            foreach (Transform child in transform)
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        /// <summary>
        /// Goes with its children; each of its behaviours gets OnDestroy.
        /// </summary>
        internal override void DestroyNow()
        {
            base.DestroyNow();
            foreach (Transform child in transform)
                child.gameObject.DestroyNow();
            foreach (Component component in components.ToList())
                component.DestroyNow();
            Engine.scene.Remove(this);
        }
    }
}
