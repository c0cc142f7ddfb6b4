namespace UT.System.Net.Mail {
	/// <summary>
	/// None is 0, so it is the default value.
	/// </summary>
	public enum SmtpAccess {
		None,
		Connect,
		ConnectToUnrestrictedPort
	} //enum SmtpAccess
} //namespace UT.System.Net.Mail
