/*
 * Runs Initialize at most once per instance, however often RequestInitialize is called.
 */
using UnityEngine;

public abstract class MonoInit : MonoBehaviour
{

	bool initialized;
	protected abstract void Initialize ();

	public void RequestInitialize ()
	{
		if (!initialized) {
			Initialize ();
			initialized = true;
		}
	}

}
