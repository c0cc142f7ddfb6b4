namespace RENLAVO {
	/// <summary>
	/// IXqMachine状态机 extends this interface and adds states keyed by an enum.
	/// </summary>
	public interface IMachine状态机无须状态枚举 {
		MachineAddRemoveState CurrentAddRemoveState { get; set; }

		void OnUpdate状态机更新();
	} //interface IMachine状态机无须状态枚举
} //namespace RENLAVO
