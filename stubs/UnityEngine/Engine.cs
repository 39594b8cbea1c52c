// A stand-in of the game engine's host side, not engine API: it holds the scene and runs frames,
// so that the example and the tests can do what the engine does with a loaded scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static double now;
        static double fixedTimeLeft;
        static int frameCount;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
            public int resumeFrame;
        }

        /// <summary>
        /// One frame: Awake and OnEnable for behaviours new to the active scene, Start, FixedUpdate per whole
        /// fixed step, Update, coroutines whose wait is over, then the destroys that are due.
        /// </summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            now += deltaTime;
            frameCount++;
            // Awake and OnEnable wait for the first frame after a behaviour enters the active
            // scene here, unlike Unity, where AddComponent and new GameObject call them at once on
            // an active object.
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.awoken && b.gameObject.activeInHierarchy)
                {
                    Awaken(b);
                }
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            Time.deltaTime = Time.fixedDeltaTime;
            for (fixedTimeLeft += deltaTime; fixedTimeLeft >= Time.fixedDeltaTime - 1e-5; fixedTimeLeft -= Time.fixedDeltaTime)
            {
                Each("FixedUpdate");
            }
            Time.deltaTime = deltaTime;
            Each("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject)
                {
                    routines.Remove(r);
                }
                else if (now + 1e-5 >= r.resumeAt && frameCount >= r.resumeFrame)
                {
                    routines.Remove(r);
                    Step(r);
                }
            }
            foreach (var d in destroys.ToArray())
            {
                if (now + 1e-5 >= d.due)
                {
                    destroys.Remove(d);
                    DestroyNow(d.target);
                }
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>Takes go and its children out of the scene: an asset that only Instantiate copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in go.Tree())
            {
                scene.Remove(g);
            }
            return go;
        }

        public static void Clear()
        {
            scene.Clear();
            destroys.Clear();
            routines.Clear();
            now = fixedTimeLeft = 0;
            frameCount = 0;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in scene.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour b)
                    {
                        all.Add(b);
                    }
                }
            }
            return all;
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    Call(b, message);
                }
            }
        }

        internal static void Awaken(MonoBehaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
            if (b.isActiveAndEnabled)
            {
                Call(b, "OnEnable");
            }
        }

        internal static void Call(MonoBehaviour b, string message, object value = null)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            Step(new Routine { owner = owner, steps = steps });
        }

        static void Step(Routine r)
        {
            if (r.steps.MoveNext())
            {
                r.resumeAt = r.steps.Current is WaitForSeconds w ? now + w.seconds : 0;
                r.resumeFrame = frameCount + 1;
                routines.Add(r);
            }
        }

        internal static void DestroyLater(Object target, float t)
        {
            destroys.Add((target, now + t));
        }

        static void DestroyNow(Object target)
        {
            if (target is GameObject go)
            {
                go.transform.SetParent(null, false);
                foreach (GameObject g in go.Tree())
                {
                    scene.Remove(g);
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                }
            }
            else if (target is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        /// <summary>Copies src and its children into the scene; lists and arrays get their own copies.</summary>
        internal static GameObject Copy(GameObject src, Transform parent, string name)
        {
            GameObject go = new GameObject(name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelf = src.activeSelf;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.rotation = src.transform.rotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                // Every field is copied by MemberwiseClone, private and non-serialized ones
                // included, and reference fields other than lists and arrays, such as a
                // serializable class instance, stay shared with the source. Unity's Instantiate
                // copies only serialized fields and gives each serializable class field its own
                // copy.
                Component copy = (Component)c.Clone();
                copy.gameObject = go;
                if (copy is MonoBehaviour b)
                {
                    b.awoken = b.started = false;
                }
                for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(copy);
                        if (value is Array array)
                        {
                            f.SetValue(copy, array.Clone());
                        }
                        else if (value is IList && f.FieldType.IsGenericType)
                        {
                            f.SetValue(copy, Activator.CreateInstance(f.FieldType, value));
                        }
                    }
                }
                go.components.Add(copy);
            }
            foreach (Transform child in src.transform)
            {
                Copy(child.gameObject, go.transform, child.name);
            }
            return go;
        }
    }
}
