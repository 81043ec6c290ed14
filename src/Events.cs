/*
 * Delegate types for parameterless, one-value and two-value event callbacks.
 */
using UnityEngine;

public class Events
{
	public delegate void  Event ();

	public delegate void  ValueEvent<T> (T value);

	public delegate void  ValuesEvent2<T1,T2> (T1 value1,T2 value2);
}
