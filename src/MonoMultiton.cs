/*
 * Keeps one instance of T per GameObject name in a static table; the first to initialize under a
 * name registers, and later ones with that name destroy their GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonoMultiton<T>:MonoInit where T:MonoInit
{

	static Dictionary<string,T> instances = new Dictionary<string, T> ();

	public bool debug;
	public bool dontDestroyOnLoad;

	public static T Get (string name)
	{
		if (instances.ContainsKey (name)) {
			return instances [name];
		}
		// On a miss, found instances of T are initialized so any not yet awake can register, then
		// the lookup is retried.
		RequestInitializeOnInstances ();
		if (instances.ContainsKey (name)) {
			return instances [name];
		}
		return null;
	}

	public static void RequestInitializeOnInstances ()
	{
		T[] found = FindObjectsOfType<T> ();
		for (int i = 0; i < found.Length; i++) {
			found [i].RequestInitialize ();
		}
	}

	protected virtual void Awake ()
	{
		RequestInitialize ();
	}

	protected override void Initialize ()
	{
		if (instances.ContainsKey (name)) {
			if (debug) {
				Debug.LogFormat ("Destroying {0} because there is already other {1}", this, instances [name]);
			}
			Destroy (gameObject);
		} else {
			instances [name] = this as T;
			if (debug) {
				Debug.LogFormat ("Setting {0} as multiton: {1}", this, name);
			}
			if (dontDestroyOnLoad) {
				DontDestroyOnLoad (gameObject);
				if (debug) {
					Debug.LogFormat ("{0} won't be destroyed on load",this);
				}
			}
		}
	}

	protected virtual void OnDestroy ()
	{

		// Only the registered object removes the entry, so a destroyed duplicate leaves the
		// original in place.
		if (instances.ContainsKey (name) && instances [name] == this) {
			instances.Remove (name);
		}
	}
}
