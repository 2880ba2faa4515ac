// Stand-in for Unity's player loop: the host program runs the frames. Before the first Step nothing
// is called, so that a scene can be wired first.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator steps;
            public double resumeAt;
        }

        // Every object of the scene, in the order of creation.
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static bool running;
        static double time;

        /// <summary>
        /// One frame: Awake and OnEnable where due, Start before the first update, FixedUpdate and
        /// Update, then the coroutines that were waiting when the frame began.
        /// </summary>
        public static void Step(float seconds)
        {
            running = true;
            time += seconds;
            Time.fixedDeltaTime = seconds;
            Routine[] waiting = routines.ToArray();
            foreach (Component component in objects.SelectMany(g => g.components).ToArray())
            {
                Refresh(component);
            }
            foreach (string phase in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour behaviour in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray())
                {
                    if (behaviour.live && !behaviour.started)
                    {
                        behaviour.started = true;
                        behaviour.Call("Start");
                    }
                    if (behaviour.live)
                    {
                        behaviour.Call(phase);
                    }
                }
            }
            // Coroutines of inactive objects wait; a small margin absorbs float steps.
            foreach (Routine routine in waiting)
            {
                if (routines.Contains(routine) && routine.owner.gameObject.activeInHierarchy && time + 1e-4 >= routine.resumeAt)
                {
                    Advance(routine);
                }
            }
        }

        /// <summary>Destroys every object and sets the time to 0, for a new scene.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.Remove();
            }
            routines.Clear();
            running = false;
            time = 0;
        }

        internal static void StartRoutine(MonoBehaviour owner, string name, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, name = name, steps = steps };
            routines.Add(routine);
            Advance(routine);
        }

        static void Advance(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.resumeAt = time + (wait == null ? 0 : wait.seconds);
        }

        internal static void Wake(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                Refresh(component);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        // Awake once the object is active, then OnEnable or OnDisable when that state changes.
        internal static void Refresh(Component component)
        {
            if (!running)
            {
                return;
            }
            bool active = component.gameObject.activeInHierarchy;
            if (active && !component.awake)
            {
                component.awake = true;
                component.Call("Awake");
            }
            bool live = active && (!(component is Behaviour behaviour) || behaviour.enabled);
            if (live != component.live)
            {
                component.live = live;
                component.Call(live ? "OnEnable" : "OnDisable");
            }
        }
    }
}
