/*
 * Logs every time the assigned EventsSource raises OnDo; it subscribes in Awake and unsubscribes
 * in OnDestroy.
 */
using UnityEngine;

public class EventsHandler : MonoBehaviour {
	public EventsSource source;
	public Texture2D tex;

	private void Awake()
	{
		source.OnDo += Source_OnDo;
	}

	private void OnDestroy()
	{
		Debug.LogFormat("Handler Destroyed source = {0}", source);
		source.OnDo -= Source_OnDo;
	}

	void Source_OnDo()
	{
		Debug.LogFormat("On Do!");
	}
}
