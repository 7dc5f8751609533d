// Stand-in for Unity's player loop (not a Unity API): loads scenes, calls the scripts' Awake, Start and
// Update, runs coroutines and destroys objects at the end of each frame. A frame lasts 0.1 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Runtime
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        private static readonly List<MonoBehaviour> started = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static string nextScene;
        private static long now;

        /// <summary>Builds the objects of the named scene; set by the host.</summary>
        public static Action<string> BuildScene;

        public static readonly IList<GameObject> Roots = roots.AsReadOnly();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public long until;
        }

        internal static void RequestScene(string scene) { nextScene = scene; }

        /// <summary>Unloads every object not kept by DontDestroyOnLoad, builds the scene, then Awake and Start.</summary>
        public static void Load(string scene)
        {
            foreach (GameObject root in roots.ToArray()) if (!root.keep) Kill(root);
            BuildScene(scene);
            List<MonoBehaviour> fresh = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray()) Collect(root, fresh);
            // Scripts on objects inactive at load get no Awake or Start here, not even once the
            // object is activated later, whereas Unity calls both on first activation.
            foreach (MonoBehaviour script in fresh) if (script.gameObject.activeInHierarchy) Call(script, "Awake");
            foreach (MonoBehaviour script in fresh)
            {
                if (script.destroyed || doomed.Contains(script.gameObject) || !script.gameObject.activeInHierarchy) continue;
                started.Add(script);
                Call(script, "Start");
            }
        }

        public static void Frame()
        {
            now += 100;
            foreach (MonoBehaviour script in started.ToArray())
            {
                // A script's own enabled flag is not checked, so a disabled script still gets
                // Update, unlike Unity.
                if (!script.destroyed && script.gameObject.activeInHierarchy) Call(script, "Update");
            }
            foreach (Routine routine in routines.ToArray())
            {
                // A routine whose object is deactivated keeps running here; Unity stops a
                // GameObject's coroutines when it is deactivated.
                if (routine.owner.destroyed) routines.Remove(routine);
                else if (now >= routine.until) Step(routine);
            }
            EndFrame();
            if (nextScene != null)
            {
                string scene = nextScene;
                nextScene = null;
                Load(scene);
                EndFrame();
            }
        }

        /// <summary>Destroys every object, kept ones included, as a new start would find them.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) Kill(root);
            doomed.Clear();
            started.Clear();
            routines.Clear();
            nextScene = null;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        private static void Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Exception: " + e);
                more = false;
            }
            if (!more) routines.Remove(routine);
            else if (routine.body.Current is WaitForSeconds wait) routine.until = now + (long)Math.Round(wait.seconds * 1000);
            else routine.until = now + 1;
        }

        private static void EndFrame()
        {
            foreach (GameObject go in doomed.ToArray()) Kill(go);
            doomed.Clear();
        }

        private static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            if (go.transform.parent == null) roots.Remove(go);
            else go.transform.parent.children.Remove(go.transform);
            MarkDestroyed(go);
            started.RemoveAll(s => s.destroyed);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        private static void Collect(GameObject go, List<MonoBehaviour> fresh)
        {
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour script && !started.Contains(script)) fresh.Add(script);
            }
            foreach (Transform child in go.transform.children) Collect(child.gameObject, fresh);
        }

        // Awake, Start and Update are found by name, private ones included, as Unity does.
        private static void Call(MonoBehaviour script, string method)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (info == null) return;
            try
            {
                info.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine("Exception: " + e.InnerException);
            }
        }
    }
}
