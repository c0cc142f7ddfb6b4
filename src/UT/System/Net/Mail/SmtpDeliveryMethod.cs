namespace UT.System.Net.Mail {
	/// <summary>
	/// Network is 0, so it is the default delivery method.
	/// </summary>
	public enum SmtpDeliveryMethod {
		Network,
		SpecifiedPickupDirectory,
		PickupDirectoryFromIis
	} //enum SmtpDeliveryMethod
} //namespace UT.System.Net.Mail
