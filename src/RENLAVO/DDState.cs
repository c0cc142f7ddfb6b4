using System;

namespace RENLAVO
{
    /// <summary>
    /// A state of a keyed state machine (IDDFsm), keyed by STATE.
    /// </summary>
    public class DDState<STATE, FSM>
        where STATE : struct, IComparable
        where FSM : class, IDDFsm<STATE, FSM>
    {
    }
}
