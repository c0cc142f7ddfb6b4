/*
 * Analytics hook that logs an event identified by a name string.
 */
using UnityEngine;

namespace RENLAVO {
	public interface IDDEVENT {
		void LogEvent( string eventName );
	}
}
