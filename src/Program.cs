using System;
using System.Threading;
using System.Windows.Forms;

namespace SOLBEBEX.Toolbox.RasConnect
{
    static class Program
    {
        /// <summary>
        /// Held in a static field so the mutex stays referenced for as long as Application.Run
        /// lasts.
        /// </summary>
        private static Mutex mutex;
        [STAThread]
        static void Main()
        {
            bool createNew;
            // Owned from creation; createNew is false when another process already holds the name.
            mutex = new Mutex(true, "SOLBEBEX.Toolbox.RasConnect", out createNew);

            if (createNew)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FormStarting());
                mutex.ReleaseMutex();
                mutex.Close();
            }
            else
            {
                // Signals the running instance. One still starting has not created the semaphore
                // yet, and then there is nothing to signal.
                Semaphore semaphore;
                if (Semaphore.TryOpenExisting("SOLBEBEX.Toolbox.RasConnect_Semaphore", out semaphore)) semaphore.Release();
            }
        }
    }
}
