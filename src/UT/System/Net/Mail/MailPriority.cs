namespace UT.System.Net.Mail {
	/// <summary>
	/// The numbers do not follow urgency: Normal is 0, Low is 1 and High is 2.
	/// </summary>
	public enum MailPriority {
		Normal,
		Low,
		High
	} //enum MailPriority
} //namespace UT.System.Net.Mail
