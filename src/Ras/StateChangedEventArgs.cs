/*
 * Immutable data for a connection state change that carries the state with an error code, message
 * and extended code. The one-argument constructor stands for a change without error, giving codes
 * 0 and a null message.
 */
using DotRas;
using System;

namespace SOLBEBEX.Toolbox.RasConnect.Ras
{
    class StateChangedEventArgs : EventArgs
    {
        public int ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }
        public int ExtendedErrorCode { get; private set; }
        public RasConnectionState State { get; private set; }

        public StateChangedEventArgs(RasConnectionState state) : this(0, null, 0, state) { }
        public StateChangedEventArgs(int errorCode, string errorMessage, int extendedErrorCode, RasConnectionState state)
        {
            this.ErrorCode = errorCode;
            this.ErrorMessage = errorMessage;
            this.ExtendedErrorCode = extendedErrorCode;
            this.State = state;
        }
    }
}
