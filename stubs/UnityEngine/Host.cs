// The host's part of the Unity stand-in (no Unity API): the scene load, the frame loop with the
// life cycle and coroutines, a reset of the world for tests, and setting serialized fields by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Host {
        internal static readonly List<GameObject> objects = new List<GameObject> ();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
        private static readonly List<Action> later = new List<Action> ();
        private static bool loading;
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Builds a scene: Awake waits until every object and field is in place.</summary>
        public static void Load (Action build) {
            loading = true;
            try { build (); } finally { loading = false; }
            Wake ();
        }

        public static void Reset () {
            objects.Clear ();
            coroutines.Clear ();
            later.Clear ();
            PlayerPrefs.values.Clear ();
            Time.now = 0;
            Time.frameCount = 0;
            Time.deltaTime = 0f;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>Every live component of type T, in the order they were made.</summary>
        public static List<T> All<T> () {
            return objects.SelectMany (o => o.components).OfType<T> ().ToList ();
        }

        /// <summary>Sets a (private) serialized field, as Unity's scene loader does.</summary>
        public static T Set<T> (this T target, string field, object value) where T : Object {
            for (var type = target.GetType (); type != null; type = type.BaseType) {
                var info = type.GetField (field, Members | BindingFlags.DeclaredOnly);
                if (info != null) {
                    info.SetValue (target, value);
                    return target;
                }
            }
            throw new MissingFieldException (target.GetType ().Name, field);
        }

        /// <summary>Runs an action at the start of the next frame, as a device's callback arrives.</summary>
        internal static void Later (Action action) {
            later.Add (action);
        }

        /// <summary>Runs frames of delta seconds each: callbacks, Start, Update, then the coroutines.</summary>
        public static void Step (float delta, int frames = 1) {
            for (int i = 0 ; i < frames ; i++) {
                Time.frameCount++;
                Time.now += delta;
                Time.deltaTime = delta;
                var due = later.ToList ();
                later.Clear ();
                due.ForEach (action => action ());
                var live = All<MonoBehaviour> ();
                foreach (var behaviour in live.Where (Live).Where (b => !b.started)) {
                    behaviour.started = true;
                    Call (behaviour, "Start");
                }
                foreach (var behaviour in live.Where (b => b.started && Live (b))) {
                    Call (behaviour, "Update");
                }
                foreach (var coroutine in coroutines.ToList ()) {
                    if (!coroutine.owner.gameObject.activeInHierarchy) coroutine.done = true;
                    else if (coroutine.Ready) coroutine.Advance ();
                }
                coroutines.RemoveAll (c => c.done);
            }
        }

        /// <summary>Awake, once, for each behaviour whose object is active.</summary>
        internal static void Wake () {
            if (loading) return;
            for (int i = 0 ; i < objects.Count ; i++) {
                var components = objects[i].components;
                for (int j = 0 ; j < components.Count ; j++) {
                    if (components[j] is MonoBehaviour b && !b.awoken && b.gameObject.activeInHierarchy) {
                        b.awoken = true;
                        Call (b, "Awake");
                    }
                }
            }
        }

        private static bool Live (MonoBehaviour b) {
            return b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void Call (MonoBehaviour behaviour, string method) {
            behaviour.GetType ().GetMethod (method, Members, Type.EmptyTypes)?.Invoke (behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
