namespace AppAdvisory {
	/// <summary>
	/// Welcome is the only member and has the value 0.
	/// </summary>
	public enum VSTab {
		Welcome
	} //enum VSTab
} //namespace AppAdvisory
