namespace UT.System.Net.Mail {
	/// <summary>
	/// SevenBit is 0, so it is the default format.
	/// </summary>
	public enum SmtpDeliveryFormat {
		SevenBit,
		International
	} //enum SmtpDeliveryFormat
} //namespace UT.System.Net.Mail
