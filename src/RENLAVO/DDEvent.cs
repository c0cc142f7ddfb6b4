using System.Collections.Generic;
using UnityEngine;

namespace RENLAVO {
	/// <summary>
	/// Receives the event payload as object, so cast it back to the type that was sent.
	/// </summary>
	public delegate void DDEventCallback( object data );

	/// <summary>
	/// 同步广播事件。There is no RemoveListener: a listener lives as long as its owner, and the entries of
	/// destroyed owners are dropped. Delivery does not depend on the owner being active.
	/// </summary>
	public static class DDEvent {
		class Listener {
			public Object owner;
			public object eventType;
			public DDEventCallback callback;
		}

		static List<Listener> sListeners = new List<Listener>();

		/// <summary>
		/// The same (owner, event, callback) added again is kept once. The last argument is unused.
		/// </summary>
		public static void AddListener( Object owner, object eventType, DDEventCallback callback, object unused = null ) {
			foreach ( Listener l in sListeners ) {
				if ( ReferenceEquals( l.owner, owner ) && Equals( l.eventType, eventType ) && l.callback == callback )
					return;
			}
			sListeners.Add( new Listener { owner = owner, eventType = eventType, callback = callback } );
		}

		/// <summary>
		/// Calls every listener of eventType at once, in the order they were added. Harmless with no listener.
		/// </summary>
		public static void SendEvent( object eventType, object data ) {
			sListeners.RemoveAll( l => l.owner == null );
			// A snapshot, so a callback may add listeners or destroy owners while this send runs.
			List<Listener> snapshot = new List<Listener>( sListeners );
			foreach ( Listener l in snapshot ) {
				if ( l.owner != null && Equals( l.eventType, eventType ) )
					l.callback( data );
			}
		}
	}
}//namespace RENLAVO
