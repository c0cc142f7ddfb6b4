/*
 * Machine keyed by a struct enum type. It creates, stores and switches IXqState子状态 objects, adding
 * typed state access to the OnUpdate状态机更新 loop it inherits.
 */
using System;
using System.Collections.Generic;

namespace RENLAVO {
	public interface IXqMachine状态机< XqStateEnum状态枚举 > : IMachine状态机无须状态枚举
		where XqStateEnum状态枚举 : struct, IComparable {
		IXqState子状态< XqStateEnum状态枚举 > CreateState创建子状态( XqStateEnum状态枚举 aStateEnum );

		Dictionary< XqStateEnum状态枚举, IXqState子状态< XqStateEnum状态枚举 > > GetAllStates取所有子状态集合();

		IXqState子状态< XqStateEnum状态枚举 > GetCurrentState取当前状态();

		void ChangeState修改状态( XqStateEnum状态枚举 aState );
	} //interface IXqMachine状态机< XqStateEnum状态枚举 >
} //namespace RENLAVO
