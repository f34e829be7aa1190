// Stand-in for the Unity engine (not the engine itself): its objects, components and life cycle,
// written from the calls that src/ makes. No rendering, physics, input or asset loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        /// <summary>Clones the original's object with its components, as Unity does for a prefab.</summary>
        public static T Instantiate<T> (T original, Transform parent = null) where T : Component {
            var source = original.gameObject;
            // The clone keeps the source's name, while Unity appends "(Clone)" to it, and only
            // this object's own components are copied, while Unity also clones every child object
            // under it.
            var clone = new GameObject (source.name) { active = source.active };
            var map = new Dictionary<object, object> { [source] = clone, [source.transform] = clone.transform };
            foreach (var component in source.components) {
                if (component is Transform) continue;
                var copy = (Component) Activator.CreateInstance (component.GetType (), true);
                copy.gameObject = clone;
                clone.components.Add (copy);
                map[component] = copy;
            }
            foreach (var pair in map) {
                if (pair.Key is Component) CopyFields (pair.Key, pair.Value, map);
            }
            clone.transform.parent = parent;
            Host.Wake ();
            return (T) map[original];
        }

        // Copies what Unity serializes (public and [SerializeField] fields) and the engine's own state.
        static void CopyFields (object from, object to, Dictionary<object, object> map) {
            for (var type = from.GetType (); type != null; type = type.BaseType) {
                foreach (var field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (field.IsDefined (typeof (NonSerializedAttribute)) || !(field.IsPublic || field.IsDefined (typeof (SerializeField)) || type.Assembly == typeof (Object).Assembly)) continue;
                    var value = field.GetValue (from);
                    if (value != null && map.TryGetValue (value, out var mapped)) value = mapped;
                    field.SetValue (to, value);
                }
            }
        }
    }

    public sealed class GameObject : Object {
        internal bool active = true;
        internal readonly List<Component> components = new List<Component> ();
        public Transform transform { get; }

        public GameObject (string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add (transform);
            Host.objects.Add (this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive (bool value) {
            active = value;
            Host.Wake ();
        }

        public T AddComponent<T> () where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add (component);
            Host.Wake ();
            return component;
        }

        public T GetComponent<T> () {
            foreach (var component in components) {
                if (component is T found) return found;
            }
            return default (T);
        }
    }

    public class Component : Object {
        [NonSerialized] public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine (IEnumerator routine) {
            var coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Advance ();
            if (!coroutine.done) Host.coroutines.Add (coroutine);
            return coroutine;
        }
    }

    public sealed class Transform : Component {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position {
            // Only the parent's position is added here; the parent's rotation and scale are
            // ignored, while in Unity they also turn and scale the child's offset.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }
    }

    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        private object wait;
        private double resumeAt;
        private int steppedFrame;

        internal bool Ready {
            get {
                if (steppedFrame == Time.frameCount) return false;
                if (wait is WaitForSeconds) return Time.now >= resumeAt;
                return !(wait is Coroutine other) || other.done;
            }
        }

        internal void Advance () {
            steppedFrame = Time.frameCount;
            done = !routine.MoveNext ();
            wait = done ? null : routine.Current;
            if (wait is WaitForSeconds seconds) resumeAt = Time.now + seconds.seconds;
        }
    }

    public sealed class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds (float seconds) { this.seconds = seconds; }
    }
}
