/*
 * Keeps this GameObject alive across scene loads when the flag is set.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

	public bool dontDestroyOnload = true;

	void Awake()
	{

		if(dontDestroyOnload) DontDestroyOnLoad(gameObject);
	}

}
