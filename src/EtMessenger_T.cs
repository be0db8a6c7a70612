/*
 * Keeps one-argument listeners in EtMessenger's shared eventTable, where each event name maps to
 * one combined Callback<T> delegate, so adding and removing a listener are delegate addition and
 * subtraction. Each add, remove and broadcast first goes through EtMessenger's matching hook. A
 * remove goes ahead only when OnListenerRemoving returns true. A broadcast calls whatever delegate
 * OnBroadcasting returns, and ends quietly when that is null.
 */
using System;

/// <summary>
/// EtMessenger's events that carry one argument of type T (see EtMessenger).
/// </summary>
public static class EtMessenger<T>
{
	public static void AddListener( string eventType, Callback<T> handler )
	{
		EtMessenger.OnListenerAdding( eventType, handler );
		EtMessenger.eventTable[eventType] = (Callback<T>)EtMessenger.eventTable[eventType] + handler;
	}

	public static void RemoveListener( string eventType, Callback<T> handler )
	{
		if( EtMessenger.OnListenerRemoving( eventType, handler ) )
			EtMessenger.OnListenerRemoved( eventType, (Callback<T>)EtMessenger.eventTable[eventType] - handler );
	}

	public static bool Contains( string eventType )
	{
		// If a key is kept with a null delegate, this still returns true, while the handler
		// overload below returns false for it.
		return EtMessenger.eventTable.ContainsKey( eventType );
	}

	// Whether this handler is among the listeners of the event.
	public static bool Contains( string eventType, Callback<T> handler )
	{
		Delegate d;
		if( !EtMessenger.eventTable.TryGetValue( eventType, out d ) || d == null )
			return false;
		// Array.IndexOf compares with Equals, so a separately created delegate for the same target
		// and method also counts as present.
		return Array.IndexOf( d.GetInvocationList(), handler ) >= 0;
	}

	public static void Broadcast( string eventType, T arg1 )
	{
		Broadcast( eventType, arg1, MessengerMode.REQUIRE_LISTENER );
	}

	public static void Broadcast( string eventType, T arg1, MessengerMode mode )
	{
		Delegate d = EtMessenger.OnBroadcasting( eventType, mode );
		if( d == null )
			return;
		// Listeners of another Callback type under the same name make this cast give null; that is
		// logged instead of thrown.
		Callback<T> callback = d as Callback<T>;
		if( callback == null )
		{
			Debug.LogError( "EtMessenger : event " + eventType + " has listeners of another signature" );
			return;
		}
		callback( arg1 );
	}
}
