// Stand-in for DotRas and the Windows Remote Access Service behind it, which these machines lack.
// The dialer walks through a few states on a worker thread; a connection it makes is live in this
// process until it is hung up, and its addresses are worked out from its entry.
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;

namespace DotRas
{
    public enum RasConnectionState { OpenPort, ConnectDevice, Authenticate, Connected, Disconnected }
    public enum RasProjectionType { IP }

    public class RasEapOptions
    {
        /// <summary>
        /// In this stub the arguments are discarded; in DotRas the constructor stores them in the
        /// matching properties.
        /// </summary>
        public RasEapOptions(bool nonInteractive, bool logOn, bool preview) { }
    }

    public class RasDialOptions
    {
        /// <summary>
        /// In this stub the arguments are discarded; in DotRas they set the matching option
        /// properties.
        /// </summary>
        public RasDialOptions(bool usePrefixSuffix, bool pausedStates, bool setModemSpeaker, bool setSoftwareCompression, bool disableConnectedUI, bool disableReconnectUI, bool disableReconnect, bool noUser, bool router, bool customDial) { }
    }

    public sealed class RasHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal RasHandle() : base(true)
        {
            this.SetHandle(new IntPtr(Interlocked.Increment(ref count)));
        }

        protected override bool ReleaseHandle()
        {
            return true;
        }

        private static int count;
    }

    public class InvalidHandleException : Exception
    {
        public InvalidHandleException() : base("The handle is invalid.") { }
    }

    public class StateChangedEventArgs : EventArgs
    {
        public RasConnectionState State { get; private set; }
        public int ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }
        public int ExtendedErrorCode { get; private set; }

        internal StateChangedEventArgs(RasConnectionState state, int errorCode, string errorMessage)
        {
            this.State = state;
            this.ErrorCode = errorCode;
            this.ErrorMessage = errorMessage;
        }
    }

    public class DialCompletedEventArgs : AsyncCompletedEventArgs
    {
        public bool Connected { get; private set; }

        internal DialCompletedEventArgs(Exception error, bool cancelled, bool connected) : base(error, cancelled, null)
        {
            this.Connected = connected;
        }
    }

    public class RasDialer
    {
        public NetworkCredential Credentials { get; set; }
        public RasEapOptions EapOptions { get; set; }
        public int HangUpPollingInterval { get; set; }
        public RasDialOptions Options { get; set; }
        public string EntryName { get; set; }
        public string PhoneBookPath { get; set; }
        public bool IsBusy { get; private set; }

        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler<DialCompletedEventArgs> DialCompleted;

        /// <summary>
        /// Returns the connection's handle at once; the states and the result are raised from a
        /// worker thread.
        /// </summary>
        public RasHandle DialAsync()
        {
            if (this.IsBusy) throw new InvalidOperationException("A dial is already in progress.");
            var phoneBook = new RasPhoneBook();
            phoneBook.Open(this.PhoneBookPath);
            var entry = phoneBook.Entries[this.EntryName];
            if (entry == null) throw new ArgumentException("The entry is not in the phone book.");
            var handle = new RasHandle();
            var userName = this.Credentials != null ? this.Credentials.UserName : "";
            this.IsBusy = true;
            this.cancelled = false;
            new Thread(() => this.Dial(handle, entry, userName)) { IsBackground = true }.Start();
            return handle;
        }

        public void DialAsyncCancel()
        {
            this.cancelled = true;
        }

        private void Dial(RasHandle handle, RasEntry entry, string userName)
        {
            Exception error = null;
            foreach (var state in new[] { RasConnectionState.OpenPort, RasConnectionState.ConnectDevice, RasConnectionState.Authenticate })
            {
                Thread.Sleep(200);
                if (this.cancelled) break;
                if (state == RasConnectionState.Authenticate && string.IsNullOrEmpty(userName))
                {
                    error = new Win32Exception(691, "Access was denied because the user name or password is not valid.");
                    this.Raise(this.StateChanged, new StateChangedEventArgs(state, 691, error.Message));
                    break;
                }
                this.Raise(this.StateChanged, new StateChangedEventArgs(state, 0, null));
            }
            var connected = !this.cancelled && error == null;
            if (connected)
            {
                RasConnection.Open(handle, entry);
                this.Raise(this.StateChanged, new StateChangedEventArgs(RasConnectionState.Connected, 0, null));
            }
            this.IsBusy = false;
            this.Raise(this.DialCompleted, new DialCompletedEventArgs(error, this.cancelled, connected));
        }

        private void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null) handler(this, e);
        }

        private volatile bool cancelled;
    }

    public class RasConnectionStatus
    {
        public RasConnectionState ConnectionState { get; internal set; }
    }

    public class RasIPInfo
    {
        public IPAddress IPAddress { get; internal set; }
        public IPAddress ServerIPAddress { get; internal set; }
    }

    public class RasConnection
    {
        public RasHandle Handle { get; private set; }
        public string EntryName { get; private set; }
        public RasDevice Device { get; private set; }

        /// <summary>
        /// The live connections of this process.
        /// </summary>
        public static RasConnection[] GetActiveConnections()
        {
            // In this stub the list holds only connections opened by this process's dialer; DotRas
            // enumerates every active RAS connection on the machine.
            lock (active) return active.ToArray();
        }

        /// <summary>
        /// The entry's IP address when one is set, else the lowest free one of the range after its
        /// first, which is the server's unless a VPN entry names the server by its address.
        /// </summary>
        internal static void Open(RasHandle handle, RasEntry entry)
        {
            lock (active)
            {
                var connection = new RasConnection { Handle = handle, EntryName = entry.Name, Device = entry.Device };
                IPAddress server;
                connection.ipInfo.ServerIPAddress = entry.Device.DeviceType == RasDeviceType.Vpn && IPAddress.TryParse(entry.PhoneNumber, out server) ? server : IPAddress.Parse(Range + 1);
                connection.ipInfo.IPAddress = entry.IPAddress;
                for (var i = 2; connection.ipInfo.IPAddress == null; i++)
                {
                    if (!active.Any(c => c.ipInfo.IPAddress.Equals(IPAddress.Parse(Range + i)))) connection.ipInfo.IPAddress = IPAddress.Parse(Range + i);
                }
                active.Add(connection);
            }
        }

        public RasConnectionStatus GetConnectionStatus()
        {
            if (this.Handle.IsClosed) throw new InvalidHandleException();
            // In this stub an open handle always reports Connected; DotRas asks Windows for the
            // connection's real state.
            return new RasConnectionStatus { ConnectionState = RasConnectionState.Connected };
        }

        public object GetProjectionInfo(RasProjectionType projectionType)
        {
            // In this stub the projection type is ignored and the same IP info is always returned;
            // DotRas queries the requested projection.
            return this.ipInfo;
        }

        public void HangUp()
        {
            lock (active) active.Remove(this);
            this.Handle.Close();
        }

        private const string Range = "10.64.0.";
        private static readonly List<RasConnection> active = new List<RasConnection>();
        private RasIPInfo ipInfo = new RasIPInfo();
    }
}
