/*
 * Dials one phone-book entry asynchronously through DotRas and tracks it afterwards. Dial starts
 * RasDialer.DialAsync and keeps the returned handle, and RaiseEvent forwards the dialer's
 * StateChanged and DialCompleted callbacks. On a successful dial, the matching active connection
 * is captured, its IP projection is read, and a 100 ms timer begins polling. The timer and
 * Disconnect both clear the same fields (handle, connection, addresses, state) and use the timer
 * object as a shared lock.
 */
using DotRas;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Timers;

namespace SOLBEBEX.Toolbox.RasConnect.Ras
{
    class RasDialConnection
    {
        public bool CanRaiseEvents { get; set; }
        public ISynchronizeInvoke SynchronizingObject { get; set; }

        public string EntryName { get { return this.dialer.EntryName; } }
        public IPAddress IPAddress { get; private set; }
        public IPAddress ServerIPAddress { get; private set; }
        /// <summary>
        /// Worked out in three steps. Without a usable handle it is Disconnected. With a handle but
        /// no captured connection, which happens while dialing, it is the last state the dialer
        /// reported. Otherwise the live status is queried, and a handle that has become invalid
        /// reads as Disconnected.
        /// </summary>
        public RasConnectionState State
        {
            get
            {
                if (this.rasHandle == null || this.rasHandle.IsInvalid || this.rasHandle.IsClosed)
                    return RasConnectionState.Disconnected;
                if (this.connection == null)
                    return this.state;
                try { return this.connection.GetConnectionStatus().ConnectionState; }
                catch (InvalidHandleException) { return RasConnectionState.Disconnected; }
            }
        }

        public event EventHandler<DialCompletedEventArgs> DialCompleted;
        public event EventHandler<StateChangedEventArgs> StateChanged;

        public RasDialConnection(string phoneBookPath, string entryName, ISynchronizeInvoke synchronizingObject)
        {
            this.SynchronizingObject = synchronizingObject;
            this.CanRaiseEvents = true;
            // Ticks every 100 ms, but stays off until a dial completes connected.
            this.timer = new System.Timers.Timer(100);
            timer.AutoReset = true;
            timer.Enabled = false;
            timer.Elapsed += Timer_Elapsed;
            this.dialer = new RasDialer();
            this.dialer.Credentials = null;
            this.dialer.EapOptions = new RasEapOptions(false, false, false);
            this.dialer.HangUpPollingInterval = 0;
            this.dialer.Options = new RasDialOptions(false, false, false, false, false, false, false, false, false, false);
            this.dialer.EntryName = entryName;
            this.dialer.PhoneBookPath = phoneBookPath;
            this.dialer.StateChanged += Dialer_StateChanged;
            this.dialer.DialCompleted += Dialer_DialCompleted;
        }

        /// <summary>
        /// These overloads fill in defaults: the all-users phone book and no synchronizing object.
        /// Without a synchronizing object, events run on whichever thread raised them.
        /// </summary>
        public RasDialConnection(RasPhoneBookType phoneBookType, string entryName, ISynchronizeInvoke synchronizingObject) : this(RasPhoneBook.GetPhoneBookPath(phoneBookType), entryName, synchronizingObject) { }
        public RasDialConnection(string entryName, ISynchronizeInvoke synchronizingObject) : this(RasPhoneBookType.AllUsers, entryName, synchronizingObject) { }

        public RasDialConnection(string phoneBookPath, string entryName) : this(phoneBookPath, entryName, null) { }
        public RasDialConnection(RasPhoneBookType phoneBookType, string entryName) : this(phoneBookType, entryName, null) { }
        public RasDialConnection(string entryName) : this(entryName, (ISynchronizeInvoke)null) { }

        #region Event
        /// <summary>
        /// Passes an event to its handlers, marshalling the call to the SynchronizingObject's
        /// thread (for example a form's) when one is set and InvokeRequired is true. Invoke blocks
        /// until the handlers return. Nothing is raised when CanRaiseEvents is false or no handler
        /// is attached.
        /// </summary>
        protected void RaiseEvent<TEventArgs>(EventHandler<TEventArgs> method, TEventArgs e) where TEventArgs : System.EventArgs
        {
            if (method != null && this.CanRaiseEvents)
            {
                lock (method)
                {
                    if (this.SynchronizingObject != null && this.SynchronizingObject.InvokeRequired)
                    {
                        this.SynchronizingObject.Invoke(method, new object[] { this, e });
                    }
                    else
                    {
                        method(this, e);
                    }
                }
            }
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a pool thread and AutoReset would fire again. Disabling first stops
            // overlapping checks, and the timer is re-enabled only while still connected. Disconnect
            // holds the timer's lock until it has cleared the connection, so a tick that saw the
            // link up cannot restart polling after it.
            timer.Enabled = false;
            // State queries the live status here, so a dropped link or an invalid handle triggers
            // the cleanup and one Disconnected event from this tick.
            if (this.State == RasConnectionState.Disconnected)
            {
                this.connection = null;
                this.rasHandle = null;
                this.IPAddress = null;
                this.ServerIPAddress = null;
                this.state = RasConnectionState.Disconnected;
                this.RaiseEvent(StateChanged, new StateChangedEventArgs(RasConnectionState.Disconnected));
                return;
            }
            lock (this.timer) if (this.connection != null) timer.Enabled = true;
        }

        private void Dialer_DialCompleted(object sender, DialCompletedEventArgs e)
        {
            var connections = RasConnection.GetActiveConnections();
            // Only the connection whose handle matches the one DialAsync returned is captured. If
            // the dial failed or no match is active, the event is still forwarded, but no polling
            // starts and State keeps returning the dialer's last state.
            if (e.Connected && connections.Any(c => c.Handle == this.rasHandle))
            {
                this.connection = connections.First(c => c.Handle == this.rasHandle);
                // The IP projection supplies the local and server addresses exposed by the
                // properties, which stay null until a dial completes connected.
                var ipinfo = (RasIPInfo)this.connection.GetProjectionInfo(RasProjectionType.IP);
                this.IPAddress = ipinfo.IPAddress;
                this.ServerIPAddress = ipinfo.ServerIPAddress;
                timer.Enabled = true;
            }
            this.RaiseEvent(DialCompleted, e);
        }

        private void Dialer_StateChanged(object sender, DotRas.StateChangedEventArgs e)
        {
            // Cached so State can answer while dialing, before any connection object exists.
            this.state = e.State;
            this.RaiseEvent(StateChanged, new StateChangedEventArgs(e.ErrorCode, e.ErrorMessage, e.ExtendedErrorCode,e.State));
        }
        #endregion

        #region Dial
        /// <summary>
        /// The cached state is reset before the new dial reports its own transitions. The returned
        /// handle is what Dialer_DialCompleted looks for among active connections.
        /// </summary>
        public void Dial(string userName, string password)
        {
            this.state = RasConnectionState.Disconnected;
            this.dialer.Credentials = new NetworkCredential(userName, password);
            this.rasHandle = this.dialer.DialAsync();
        }
        /// <summary>
        /// Uses the credentials saved in the phone-book entry. If none are saved, the dialer keeps
        /// the Credentials it already had: null from the constructor, or those from an earlier
        /// Dial(userName, password).
        /// </summary>
        public void Dial()
        {
            using (var phoneBook = new RasPhoneBook())
            {
                phoneBook.Open(this.dialer.PhoneBookPath);
                var credentials = phoneBook.Entries[this.dialer.EntryName].GetCredentials();
                this.state = RasConnectionState.Disconnected;
                if (credentials != null) this.dialer.Credentials = credentials;
                this.rasHandle = this.dialer.DialAsync();
            }
        }
        #endregion

        #region Disconnect
        /// <summary>
        /// Does nothing when State already reads Disconnected. While a dial is still running, it
        /// cancels the dial and raises no event itself. Otherwise it hangs up the captured
        /// connection and raises Disconnected. In every case the finally block clears all fields,
        /// so a later Dial starts from scratch.
        /// </summary>
        public void Disconnect()
        {
            if (this.State == RasConnectionState.Disconnected)
            {
                return;
            }
            // Enter sits just before the try, so the Exit in finally runs only once the lock is
            // held.
            System.Threading.Monitor.Enter(this.timer);
            try
            {
                // Polling is stopped first, under the timer's lock, so a tick cannot restart it and
                // raise a second Disconnected after hang-up.
                this.timer.Enabled = false;
                if (this.dialer.IsBusy)
                {
                    this.dialer.DialAsyncCancel();
                    return;
                }
                if (this.connection != null) this.connection.HangUp();
                this.RaiseEvent(StateChanged, new StateChangedEventArgs(RasConnectionState.Disconnected));
            }
            finally
            {
                this.connection = null;
                this.rasHandle = null;
                this.IPAddress = null;
                this.ServerIPAddress = null;
                this.state = RasConnectionState.Disconnected;
                System.Threading.Monitor.Exit(this.timer);
            }
        }
        #endregion

        #region 变量
        private RasDialer dialer;
        /// <summary>
        /// Handle from DialAsync. Null means no dial has started or the link has been cleared.
        /// </summary>
        private RasHandle rasHandle;
        /// <summary>
        /// Set only by a connected DialCompleted. While it is non-null, each tick re-enables the
        /// timer.
        /// </summary>
        private RasConnection connection;
        private RasConnectionState state;
        /// <summary>
        /// Also the lock object shared by Timer_Elapsed and Disconnect.
        /// </summary>
        private System.Timers.Timer timer;
        #endregion
    }
}
