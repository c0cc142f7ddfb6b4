/*
 * Callback signature for the end of an asynchronous send, taking AsyncCompletedEventArgs.
 */
using System.ComponentModel;

namespace UT.System.Net.Mail {
	public delegate void SendCompletedEventHandler( object sender, AsyncCompletedEventArgs e );
} //namespace UT.System.Net.Mail
