namespace RENLAVO {
	/// <summary>
	/// Unset is 0, so a new value starts as Unset.
	/// </summary>
	public enum MachineAddRemoveState {
		Unset,
		Normal,
		Added,
		Removed
	} //enum MachineAddRemoveState
} //namespace RENLAVO
