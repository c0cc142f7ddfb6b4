/*
 * Platform hook for alerts: show, dismiss, a dismissal callback and forwarding of named events.
 */
using System;

namespace PaperPlaneTools {
	public interface IAlertPlatformAdapter {
		void SetOnDismiss( Action action );
		void Show( Alert alert );
		void Dismiss();
		void HandleEvent( string name, string value );
	}
} //namespace PaperPlaneTools
