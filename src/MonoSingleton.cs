/*
 * Keeps a single static instance of T: the first to initialize becomes it, and any later one marks
 * itself and destroys its GameObject.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector (true)]
public class MonoSingleton<T>:MonoInit where
T:MonoInit
{
	static T instance;

	public bool debug;
	public bool dontDestroyOnLoad;

	public static T Get ()
	{
		// During play, a missing instance is found by initializing all objects of type T; outside
		// play mode the first found object is returned and nothing is registered.
		if (Application.isPlaying) {
			if (instance == null) {
				T[] found = FindObjectsOfType<T> ();
				for (int i = 0; i < found.Length; i++) {
					found [i].RequestInitialize ();
				}
			}
			return instance;
		} else {
			T[] found = FindObjectsOfType<T> ();
			if (found.Length > 0) {
				return found [0];
			} else {
				return null;
			}
		}
	}

	bool willBeDestroyed;

	public bool WillBeDestroyed {
		get {
			return willBeDestroyed; 
		}
	}

	protected virtual void Awake ()
	{
		RequestInitialize ();
	}

	protected override void Initialize ()
	{
		if (instance) {
			if (debug) {
				Debug.LogFormat ("Destroying {0} because there is already other {1}", this, instance);
			}
			// Unity carries out Destroy after the current update loop, so WillBeDestroyed reports
			// the pending removal until then.
			willBeDestroyed = true;
			Destroy (gameObject);
		} else {
			instance = this as T;
			if (debug) {
				Debug.LogFormat ("Setting {0} as singleton", this);
			}
			if (dontDestroyOnLoad) {
				DontDestroyOnLoad (gameObject);
				if (debug) {
					Debug.LogFormat ("{0} won't be destroyed on load", this);
				}
			}
		}
	}

	protected virtual void OnDestroy ()
	{
		if (instance == this) {
			instance = null;
		}
	}
}
