/*
 * Raises OnDo for its subscribers when Do is called, logging each call; OnDestroy drops all
 * subscribers.
 */
using UnityEngine;
using System;

 public class EventsSource : MonoBehaviour {

	public event Action OnDo;
	
	public void Do()
	{
		Debug.LogFormat("Calling Do {0}", this);
		if(OnDo != null)
		{
			OnDo();
		}
	}

	private void OnDestroy()
	{
		OnDo = null;
		Debug.LogFormat("Source Destroyed");
	}
}
