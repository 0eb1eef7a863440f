// Stand-in for the engine (UnityEngine): the object model the scripts call - Object with Unity's
// null, GameObject, Component, Transform, MonoBehaviour (coroutines and invokes) and the camera,
// sprite and collider components. Nothing is drawn and there is no physics; Stubs.FrameLoop runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using Stubs;

#pragma warning disable CS0660, CS0661 // == follows Unity's null; Equals stays reference equality

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool IsAlive => !destroyed;

        // Unity's null: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.IsAlive;
            bool bNull = b is null || !b.IsAlive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        // Copies the object and its components (not its children) into the scene, then wakes it.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored here, while Unity's Instantiate gives the copy that
            // rotation.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components)
            {
                if (!(component is Transform))
                {
                    copy.Attach(component.CloneFor(copy));
                }
            }
            FrameLoop.Awake(copy);
            return copy;
        }

        // Takes effect at the end of the frame, as Unity's does.
        public static void Destroy(GameObject obj) => FrameLoop.DestroyAtEndOfFrame(obj);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        private bool mActive = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            Attach(new Transform());
            if (inScene)
            {
                FrameLoop.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => mActive;
        public bool activeInHierarchy => mActive && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        // Deactivating stops the object's coroutines; a first activation wakes it.
        public void SetActive(bool value)
        {
            mActive = value;
            if (value)
            {
                FrameLoop.Awake(this);
                return;
            }
            foreach (var component in components)
            {
                (component as MonoBehaviour)?.StopAllCoroutines();
            }
        }

        public static GameObject Find(string name) => FrameLoop.Find(name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override bool IsAlive => gameObject.IsAlive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (var child in transform.children)
            {
                if (found == null && child.gameObject.activeSelf)
                {
                    found = child.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        internal virtual Component CloneFor(GameObject owner) => (Component)MemberwiseClone();
    }

    // Positions are world positions; a child does not follow its parent.
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        private Transform mParent;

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

        /// <summary>
        /// Only a direct child with exactly this name matches, while Unity's Transform.Find also
        /// follows a path such as "a/b".
        /// </summary>
        public Transform Find(string name) => children.Find(child => child.gameObject.name == name);

        public void Translate(float x, float y, float z)
        {
            position = new Vector3(position.x + x, position.y + y, position.z + z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
        private List<Routine> mRoutines = new List<Routine>();
        private List<Invocation> mInvocations = new List<Invocation>();

        // Runs the routine at once up to its first yield, as Unity does.
        public void StartCoroutine(IEnumerator routine)
        {
            var running = new Routine { body = routine };
            mRoutines.Add(running);
            Advance(running);
        }

        public void StopCoroutine(IEnumerator routine) => mRoutines.RemoveAll(running => running.body == routine);

        public void StopAllCoroutines() => mRoutines.Clear();

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            mInvocations.Add(new Invocation { method = methodName, at = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName) => mInvocations.RemoveAll(invocation => invocation.method == methodName);

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CloneFor(owner);
            copy.awoken = copy.started = false;
            copy.mRoutines = new List<Routine>();
            copy.mInvocations = new List<Invocation>();
            return copy;
        }

        // Resumes each routine whose wait is over: WaitForEndOfFrame ones only at the end of the frame.
        internal void RunRoutines(bool endOfFrame)
        {
            foreach (var running in mRoutines.ToArray())
            {
                if (!mRoutines.Contains(running) || (running.wait is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                bool ready = endOfFrame || running.frame < FrameLoop.frameCount;
                if (running.wait is WaitForSeconds seconds)
                {
                    ready &= Time.time >= running.resumeAt;
                }
                else if (running.wait is WaitUntil until)
                {
                    ready &= until.predicate();
                }
                if (ready)
                {
                    Advance(running);
                }
            }
        }

        internal void RunInvocations()
        {
            foreach (var invocation in mInvocations.ToArray())
            {
                if (!mInvocations.Contains(invocation) || Time.time < invocation.at)
                {
                    continue;
                }
                if (invocation.repeat < 0)
                {
                    mInvocations.Remove(invocation);
                }
                invocation.at += invocation.repeat;
                FrameLoop.Send(this, invocation.method);
            }
        }

        private void Advance(Routine running)
        {
            running.frame = FrameLoop.frameCount;
            if (!running.body.MoveNext())
            {
                mRoutines.Remove(running);
                return;
            }
            running.wait = running.body.Current;
            if (running.wait is WaitForSeconds seconds)
            {
                running.resumeAt = Time.time + seconds.seconds;
            }
        }

        private class Routine
        {
            public IEnumerator body;
            public object wait;
            public float resumeAt;
            public int frame;
        }

        private class Invocation
        {
            public string method;
            public float at;
            public float repeat;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
        public float aspect = (float)Screen.width / Screen.height;

        public static Camera main => FrameLoop.Find<Camera>();
    }

    public class Sprite : Object
    {
        public Bounds bounds;

        // A blank placeholder of the given size in world units.
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            bounds.size = new Vector3(width, height, 0);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color { a = 1 };
    }

    // A trigger: the sprite's box scaled around the position.
    public class Collider2D : Component
    {
        public bool enabled = true;
    }

    public class CircleCollider2D : Collider2D { }
}
