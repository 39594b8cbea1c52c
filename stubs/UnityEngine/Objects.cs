// A stand-in of the game engine's objects and components, written from the scripts' calls; not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only GameObject originals work in these overloads: a component fails the cast,
            // unlike Unity, which copies that component's GameObject and returns the matching
            // component of the copy.
            Transform source = ((GameObject)(Object)original).transform;
            return Instantiate(original, source.position, source.rotation, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject src = (GameObject)(Object)original;
            return Awake<T>(Engine.Copy(src, parent, src.name + "(Clone)"));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject src = (GameObject)(Object)original;
            GameObject go = Engine.Copy(src, parent, src.name + "(Clone)");
            go.transform.position = position;
            go.transform.rotation = rotation;
            return Awake<T>(go);
        }

        static T Awake<T>(GameObject go) where T : Object
        {
            foreach (GameObject g in go.Tree())
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour b && g.activeInHierarchy)
                    {
                        Engine.Awaken(b);
                    }
                }
            }
            return (T)(Object)go;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Engine.DestroyLater(obj, t);
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (GameObject go in Engine.scene)
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.scene.Add(this);
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform))
                {
                    AddComponent(t);
                }
            }
        }

        public Transform transform { get; }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>On becoming active, behaviours that already had Awake get OnEnable at once.</summary>
        public void SetActive(bool value)
        {
            // Deactivating calls no OnDisable, and behaviours that never had Awake wait for the
            // next Engine.Frame, unlike Unity, which calls OnDisable on deactivation and Awake on
            // activation at once.
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
            {
                foreach (GameObject g in Tree())
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour b && b.awoken && b.isActiveAndEnabled)
                        {
                            Engine.Call(b, "OnEnable");
                        }
                    }
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.Find(c => c is T) as T;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            // Inactive objects are searched too, unlike Unity, whose GetComponentInChildren()
            // skips components on inactive GameObjects.
            foreach (GameObject g in Tree())
            {
                T found = g.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Calls the method on every MonoBehaviour here that has it, as the engine delivers events.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component takes is dropped silently, unlike Unity, whose default
            // SendMessage logs an error when there is no receiver.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Engine.Call(b, methodName, value);
                }
            }
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform)
            {
                foreach (GameObject g in child.gameObject.Tree())
                {
                    yield return g;
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine to its first yield at once; the engine's frames resume it.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Translation only: the world position is the parent's plus the local one; rotation and scale are not
    /// composed.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        internal void SetParent(Transform value, bool keepWorldPosition)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            if (keepWorldPosition)
            {
                position = world;
            }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string n)
        {
            // Only a direct child with the exact name is found; a path with '/' is not split,
            // unlike Unity's Find.
            return children.Find(c => c.name == n);
        }

        public void Rotate(float x, float y, float z)
        {
            Vector3 e = rotation.eulerAngles;
            rotation = Quaternion.Euler(e.x + x, e.y + y, e.z + z);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class Collider : Component
    {
    }

    public class Camera : Behaviour
    {
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material ownMaterial;

        /// <summary>The renderer's own copy of sharedMaterial, made at the first get.</summary>
        public Material material
        {
            get
            {
                if (ownMaterial == null)
                {
                    // The copy keeps the source's name, whereas Unity names the new instance with
                    // " (Instance)" appended.
                    ownMaterial = sharedMaterial = new Material(sharedMaterial);
                }
                return ownMaterial;
            }
            set { ownMaterial = sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Keeps the last state played and whether it plays, for the host to read.</summary>
    public class Animator : Behaviour
    {
        public string playedState;
        public bool isPlaying;

        public void Play(string state)
        {
            playedState = state;
            isPlaying = true;
        }

        public void StopPlayback()
        {
            isPlaying = false;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }
}
