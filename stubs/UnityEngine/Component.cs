// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the component lookups, enabled,
// coroutines (run to the first yield at once, resumed by the frames) and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        // Set while the component is on an active object in the scene, and enabled.
        internal bool live;
        internal bool awoken;
        internal bool started;

        internal override bool Alive { get { return !destroyed && gameObject is object && !gameObject.destroyed; } }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        internal virtual bool EnabledSelf { get { return true; } }
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;

        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                Host.Refresh(gameObject);
            }
        }

        internal override bool EnabledSelf { get { return enabledSelf; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This stub starts the routine even when the component's object is inactive, whereas Unity
        /// logs an error and does not start it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Host.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines() { Host.StopCoroutines(this); }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.time + time });
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            if (done) return;
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            resumeFrame = Host.frame + 1;
            // This stub resumes any yielded value other than WaitForSeconds on the next frame, a
            // Coroutine included, whereas Unity waits for a yielded Coroutine to finish.
            resumeTime = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }
    }
}
