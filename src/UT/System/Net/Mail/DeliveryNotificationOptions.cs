/*
 * Flags combine with bitwise OR; Never is bit 27, which equals 134217728.
 */
using System;

namespace UT.System.Net.Mail {
	[Flags]
	public enum DeliveryNotificationOptions {
		None = 0,
		OnSuccess = 1,
		OnFailure = 2,
		Delay = 4,
		Never = 134217728
	} //enum DeliveryNotificationOptions
} //namespace UT.System.Net.Mail
