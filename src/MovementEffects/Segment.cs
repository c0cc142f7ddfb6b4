namespace MovementEffects {
	/// <summary>
	/// Update is 0, so it is the default segment.
	/// </summary>
	public enum Segment {
		Update,
		FixedUpdate,
		LateUpdate,
		SlowUpdate
	} //enum Segment
} //namespace MovementEffects
