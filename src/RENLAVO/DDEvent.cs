namespace RENLAVO {
	/// <summary>
	/// Receives the event payload as object, so cast it back to the type that was sent.
	/// </summary>
	public delegate void DDEventCallback( object data );
}//namespace DD
