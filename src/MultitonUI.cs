/*
 * Button handlers that fetch a MultiX by key with MultiX.Get and log its id; X1 and X2 both use
 * the key "MultiX".
 */
using UnityEngine;

public class MultitonUI : MonoBehaviour {
	
	public void X1()
	{
		Debug.LogFormat(MultiX.Get("MultiX").id);
	}

	public void X2()
	{
		Debug.LogFormat(MultiX.Get("MultiX").id);
	}
	public void Y()
	{
		Debug.LogFormat(MultiX.Get("MultiY").id);
	}
}
