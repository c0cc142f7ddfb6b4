/*
 * One machine state: its enum key, its owning machine, and replaceable enter and exit callbacks
 * plus a per-update callback that returns a bool.
 */
using System;

namespace RENLAVO {
	public interface IXqState子状态< XqStateEnum状态枚举 >
		where XqStateEnum状态枚举 : struct, IComparable {
		XqStateEnum状态枚举 StateEnum { get; }

		IXqMachine状态机< XqStateEnum状态枚举 > Machine取状态机 { get; }

		Action< IXqState子状态< XqStateEnum状态枚举 > > OnEnter进入状态事件 { get; set; }
		Action< IXqState子状态< XqStateEnum状态枚举 > > OnExit退出状态事件 { get; set; }
		Func< bool > OnUpdate状态更新函数 { get; set; }
	} //interface IXqState子状态< XqStateEnum状态枚举 >
} //namespace RENLAVO
