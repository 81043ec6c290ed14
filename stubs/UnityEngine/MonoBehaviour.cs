// Stand-in for UnityEngine.MonoBehaviour: a scripted component; the engine calls its messages by name
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnTriggerEnter2D) and runs its coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;      // Awake ran
        internal bool enabledOn;   // OnEnable ran and OnDisable has not yet
        internal bool started;     // Start ran

        // Runs the routine up to its first yield now, then once a frame after Update.
        // On an inactive object it logs an error and returns null, as Unity does.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }

        // Calls the method `time` seconds (scaled) from now, then every `repeatRate` seconds.
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }
    }
}
