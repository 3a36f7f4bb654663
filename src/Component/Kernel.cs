/*
 * Keeps one Kernel per process that holds the broadband and VPN managers and listens on a named
 * system semaphore, so another start of the program can signal this one. The semaphore starts at
 * count 0, so the background thread's wait blocks until a release; each release raises
 * SecondStarted once, on that thread. AddRoute runs the route command and blocks until it exits.
 */
using SOLBEBEX.Toolbox.RasConnect.Ras;
using System;
using System.Diagnostics;
using System.Net;
using System.Threading;

namespace SOLBEBEX.Toolbox.RasConnect.Component
{
    class Kernel
    {
        public static Kernel Instance
        {
            get
            {
                lock (locker)
                {
                    // The lock ensures that two threads asking at once still create only one
                    // Kernel.
                    if (instance == null) instance = new Kernel();
                    return instance;
                }
            }
        }

        public BroadbandManager BroadbandManager { get; private set; }
        public VpnManager VpnManager { get; private set; }

        /// <summary>
        /// Raised on a background thread each time a second start releases the semaphore.
        /// </summary>
        public event EventHandler SecondStarted;

        private Kernel()
        {
            this.BroadbandManager = new BroadbandManager();
            this.VpnManager = new VpnManager();
            // The name makes this semaphore shared with every process that opens the same name; if
            // it already exists, it is opened and the initial count of 0 does not apply.
            this.semaphore = new Semaphore(0, int.MaxValue, "SOLBEBEX.Toolbox.RasConnect_Semaphore");
            var thread = new Thread(this.WaitSecondStart);
            // A background thread does not keep the process alive after the forms close.
            thread.IsBackground = true;
            thread.Start();
        }

        private void WaitSecondStart()
        {
            // WaitOne without a timeout only returns true, so the loop lasts for the life of the
            // process.
            while (this.semaphore.WaitOne())
            {
                // Copying the handler first means an unsubscribe between the check and the call
                // cannot leave a null delegate.
                var handler = this.SecondStarted;
                if (handler != null) handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs the system's route command and returns whether it succeeded.
        /// </summary>
        public bool AddRoute(IPAddress destination, IPAddress mask, IPAddress gateway)
        {
            var startInfo = new ProcessStartInfo("route", string.Format("ADD {0} MASK {1} {2}", destination, mask, gateway));
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            using (var process = Process.Start(startInfo))
            {
                // This blocks the caller, such as the UI thread, until the command ends.
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }

        #region 变量
        private static readonly object locker = new object();
        private static Kernel instance;
        private Semaphore semaphore;
        #endregion
    }
}
