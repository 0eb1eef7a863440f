// The stand-in engine's own frame loop (not a Unity API): it loads the scenes the host registers
// and plays their frames at 60 a second of simulated time, sending the scripts' messages as
// Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Stubs
{
    public static class FrameLoop
    {
        public const float FrameTime = 1f / 60;

        private static readonly Dictionary<string, Action> sBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> sMessages = new Dictionary<(Type, string), MethodInfo>();
        private static List<GameObject> sObjects = new List<GameObject>();
        private static readonly List<GameObject> sDoomed = new List<GameObject>();
        private static HashSet<(Collider2D, Collider2D)> sTouching = new HashSet<(Collider2D, Collider2D)>();
        private static string sPendingScene;
        private static bool sBuilding;

        internal static int frameCount;

        public static string SceneName { get; private set; }

        // The objects of the scene, in creation order.
        public static IReadOnlyList<GameObject> Objects => sObjects;

        // The builder creates the scene's objects; each scene creates its launcher object last.
        public static void Register(string sceneName, Action build) => sBuilders[sceneName] = build;

        // A new launch of the app: the clock starts at 0, the prefs are read again, the scene loads.
        public static void Launch(string sceneName)
        {
            frameCount = 0;
            PlayerPrefs.Reload();
            Load(sceneName);
        }

        // An object kept outside the scene, for Instantiate to copy.
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--)
            {
                Step();
            }
        }

        // One frame; the player's input, when given, comes after Start and before Update, as the
        // event system's does.
        public static void Step(Action input = null)
        {
            frameCount++;
            var behaviours = Behaviours();
            foreach (var behaviour in behaviours.Where(b => !b.started && IsActive(b)))
            {
                behaviour.started = true;
                if (Send(behaviour, "Start") is System.Collections.IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
                // The app has focus as the component starts.
                Send(behaviour, "OnApplicationFocus", true);
            }
            input?.Invoke();
            foreach (var behaviour in behaviours.Where(b => b.started && IsActive(b)))
            {
                Send(behaviour, "Update");
            }
            foreach (var behaviour in Behaviours().Where(IsActive))
            {
                behaviour.RunRoutines(false);
            }
            foreach (var behaviour in Behaviours())
            {
                behaviour.RunInvocations();
            }
            Triggers();
            foreach (var behaviour in Behaviours().Where(IsActive))
            {
                behaviour.RunRoutines(true);
            }
            foreach (var doomed in sDoomed.ToArray())
            {
                Unload(doomed);
            }
            sDoomed.Clear();
            if (sPendingScene != null)
            {
                Load(sPendingScene);
            }
        }

        internal static void Add(GameObject gameObject) => sObjects.Add(gameObject);

        internal static void LoadAtEndOfFrame(string sceneName) => sPendingScene = sceneName;

        internal static void DestroyAtEndOfFrame(GameObject gameObject) => sDoomed.Add(gameObject);

        internal static GameObject Find(string name) =>
            sObjects.FirstOrDefault(gameObject => gameObject.name == name && gameObject.activeInHierarchy);

        internal static T Find<T>() where T : Component =>
            sObjects.Where(gameObject => gameObject.activeInHierarchy).Select(gameObject => gameObject.GetComponent<T>())
                .FirstOrDefault(component => !(component is null));

        // Awake, once, for the active object's components and then its children's.
        internal static void Awake(GameObject gameObject)
        {
            if (sBuilding || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            foreach (var child in gameObject.transform.children.ToArray())
            {
                Awake(child.gameObject);
            }
        }

        // Calls the script's method of that name, public or private, when it has one.
        internal static object Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var key = (behaviour.GetType(), message);
            if (!sMessages.TryGetValue(key, out var method))
            {
                sMessages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                return method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static void Load(string sceneName)
        {
            sPendingScene = null;
            foreach (var gameObject in sObjects.ToArray())
            {
                Unload(gameObject);
            }
            sObjects = new List<GameObject>();
            sTouching.Clear();
            SceneName = sceneName;
            Console.WriteLine("[scene] " + sceneName);
            sBuilding = true;
            sBuilders[sceneName]();
            sBuilding = false;
            foreach (var gameObject in sObjects.ToArray())
            {
                Awake(gameObject);
            }
        }

        // Destroys the object and its children: Unity's null from now on, then OnDestroy.
        private static void Unload(GameObject gameObject)
        {
            if (gameObject.destroyed)
            {
                return;
            }
            gameObject.destroyed = true;
            sObjects.Remove(gameObject);
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>())
            {
                Send(behaviour, "OnDestroy");
            }
            foreach (var child in gameObject.transform.children.ToArray())
            {
                Unload(child.gameObject);
            }
        }

        private static List<MonoBehaviour> Behaviours() =>
            sObjects.SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToList();

        private static bool IsActive(MonoBehaviour behaviour) => behaviour.IsAlive && behaviour.gameObject.activeInHierarchy;

        // Each new overlap of two enabled colliders sends OnTriggerEnter2D to both objects.
        private static void Triggers()
        {
            // Unity sends trigger messages only when one collider is a trigger and one object has
            // a Rigidbody2D. This stub pairs every enabled Collider2D on active objects, and it
            // takes only the first collider of each object.
            var colliders = sObjects.Where(gameObject => gameObject.activeInHierarchy)
                .Select(gameObject => gameObject.GetComponent<Collider2D>())
                .Where(collider => !(collider is null) && collider.enabled).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if (!Overlap(pair.Item1, pair.Item2))
                    {
                        continue;
                    }
                    touching.Add(pair);
                    if (!sTouching.Contains(pair))
                    {
                        SendAll(pair.Item1.gameObject, "OnTriggerEnter2D", pair.Item2);
                        SendAll(pair.Item2.gameObject, "OnTriggerEnter2D", pair.Item1);
                    }
                }
            }
            // Only entries are reported. No OnTriggerStay2D or OnTriggerExit2D is sent as Unity
            // would send them, and a pair that separates and overlaps again gets OnTriggerEnter2D
            // again.
            sTouching = touching;
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 sizeA = Size(a), sizeB = Size(b);
            Vector3 positionA = a.transform.position, positionB = b.transform.position;
            // Boxes are sprite size times local scale, ignoring the collider's own shape, so a
            // CircleCollider2D counts as a box. Edges that only touch do not overlap: two 1-unit
            // sprites at x 0 and 1 are 1 apart, which is not below 1.
            return Math.Abs(positionA.x - positionB.x) < (sizeA.x + sizeB.x) / 2
                && Math.Abs(positionA.y - positionB.y) < (sizeA.y + sizeB.y) / 2;
        }

        private static Vector3 Size(Collider2D collider)
        {
            // Unity gives a collider its own size with no renderer needed; here the size comes
            // from the SpriteRenderer's sprite, so every collider needs a SpriteRenderer beside
            // it.
            Vector3 size = collider.GetComponent<SpriteRenderer>().sprite.bounds.size;
            Vector3 scale = collider.transform.localScale;
            return new Vector3(size.x * scale.x, size.y * scale.y, 0);
        }

        private static void SendAll(GameObject gameObject, string message, params object[] args)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(behaviour, message, args);
            }
        }
    }
}
