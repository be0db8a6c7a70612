using System;
using System.Collections.Generic;

/// <summary>
/// Named events between the game's parts: a listener is added under an event name and each
/// Broadcast of that name calls every listener added. EtMessenger<T> carries one argument; both use
/// the one table, so an event name keeps one listener signature. A Broadcast that requires a
/// listener (the default) logs an error when there is none.
/// </summary>
public static class EtMessenger
{
	public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	public static void AddListener( string eventType, Callback handler )
	{
		OnListenerAdding( eventType, handler );
		eventTable[eventType] = (Callback)eventTable[eventType] + handler;
	}

	public static void RemoveListener( string eventType, Callback handler )
	{
		if( OnListenerRemoving( eventType, handler ) )
			OnListenerRemoved( eventType, (Callback)eventTable[eventType] - handler );
	}

	public static bool Contains( string eventType )
	{
		return eventTable.ContainsKey( eventType );
	}

	public static void Broadcast( string eventType )
	{
		Broadcast( eventType, MessengerMode.REQUIRE_LISTENER );
	}

	public static void Broadcast( string eventType, MessengerMode mode )
	{
		Delegate d = OnBroadcasting( eventType, mode );
		if( d == null )
			return;
		Callback callback = d as Callback;
		if( callback == null )
		{
			Debug.LogError( "EtMessenger : event " + eventType + " has listeners of another signature" );
			return;
		}
		callback();
	}

	// Checks that a new listener has the signature of the ones already added under the name.
	public static void OnListenerAdding( string eventType, Delegate listenerBeingAdded )
	{
		Delegate d;
		if( !eventTable.TryGetValue( eventType, out d ) )
			eventTable.Add( eventType, null );
		else if( d != null && d.GetType() != listenerBeingAdded.GetType() )
			throw new ArgumentException( string.Format( "EtMessenger : event {0} has listeners of type {1}, not {2}", eventType, d.GetType().Name, listenerBeingAdded.GetType().Name ) );
	}

	public static bool OnListenerRemoving( string eventType, Delegate listenerBeingRemoved )
	{
		Delegate d;
		if( !eventTable.TryGetValue( eventType, out d ) || d == null )
			return false;
		if( d.GetType() != listenerBeingRemoved.GetType() )
			throw new ArgumentException( string.Format( "EtMessenger : event {0} has listeners of type {1}, not {2}", eventType, d.GetType().Name, listenerBeingRemoved.GetType().Name ) );
		return true;
	}

	public static void OnListenerRemoved( string eventType, Delegate remaining )
	{
		if( remaining == null )
			eventTable.Remove( eventType );
		else
			eventTable[eventType] = remaining;
	}

	// The listeners to call, or null; logs an error when a listener is required and there is none.
	public static Delegate OnBroadcasting( string eventType, MessengerMode mode )
	{
		Delegate d;
		if( eventTable.TryGetValue( eventType, out d ) && d != null )
			return d;
		if( mode == MessengerMode.REQUIRE_LISTENER )
			Debug.LogError( "EtMessenger : no listener for " + eventType );
		return null;
	}
}
