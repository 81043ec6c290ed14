/*
 * Buttons for exercising the EventsSource and EventsHandler pair: one raises OnDo, and the others
 * destroy the source's or the handler's GameObject so their OnDestroy cleanup and logging run.
 */
using UnityEngine;

public class TestUIController : MonoBehaviour {

	public EventsSource eventsSource;
	public EventsHandler eventsHandler;

	public void OnDoButtonClick()
	{
		eventsSource.Do();
	}
	public void OnDestroySourceButtonClick()
	{
		Destroy(eventsSource.gameObject);
	}
	public void OnDestroyHandlerButtonClick()
	{
		Destroy(eventsHandler.gameObject);
	}
}
