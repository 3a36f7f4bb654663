/*
 * Drives a RasDialConnection against a phone book entry made fresh for each test: the constructor
 * adds the entry, and the DialCompleted and StateChanged handlers record the outcome and set wait
 * handles that the tests block on. Dialing with a login passed in or saved, hanging up and a
 * dropped link are checked.
 */
using DotRas;
using SOLBEBEX.Toolbox.RasConnect.Ras;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Xunit;

namespace SOLBEBEX.Toolbox.RasConnect.Tests
{
    public class DialTests
    {
        /// <summary>
        /// A new temporary file and a new GUID name for each test instance keep tests from seeing
        /// each other's entries.
        /// </summary>
        private readonly BroadbandManager manager = new BroadbandManager(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pbk"));
        private readonly string name = Guid.NewGuid().ToString();
        private readonly RasDialConnection connection;
        private readonly ManualResetEvent completed = new ManualResetEvent(false);
        private readonly ManualResetEvent disconnected = new ManualResetEvent(false);
        private DialCompletedEventArgs result;

        public DialTests()
        {
            this.manager.Add(this.name);
            this.connection = new RasDialConnection(this.manager.PhoneBookPath, this.name, null);
            this.connection.DialCompleted += (s, e) => { this.result = e; this.completed.Set(); };
            this.connection.StateChanged += (s, e) => { if (e.State == RasConnectionState.Disconnected) this.disconnected.Set(); };
        }

        [Fact]
        public void DialThenDisconnect()
        {
            this.manager.SettingIp(this.name, IPAddress.Parse("192.0.2.9"));
            this.connection.Dial("user", "pass");
            Assert.True(this.completed.WaitOne(10000));
            Assert.True(this.result.Connected);
            Assert.Equal(IPAddress.Parse("192.0.2.9"), this.connection.IPAddress);
            Assert.Contains(this.manager.ActiveConnections, c => c.EntryName == this.name);
            this.connection.Disconnect();
            // A zero timeout demands that the Disconnected state was already reported by the time
            // Disconnect returned.
            Assert.True(this.disconnected.WaitOne(0));
            Assert.Equal(RasConnectionState.Disconnected, this.connection.State);
        }

        [Fact]
        public void DialUsesTheSavedLogin()
        {
            this.manager.SettingCredentials(this.name, new NetworkCredential("user", "pass"));
            this.connection.Dial();
            Assert.True(this.completed.WaitOne(10000));
            Assert.True(this.result.Connected);
            this.connection.Disconnect();
        }

        [Fact]
        public void DialWithoutLoginFails()
        {
            // No login is passed and none was saved on the entry, so the dial is expected to
            // complete with Connected false and an Error set.
            this.connection.Dial();
            Assert.True(this.completed.WaitOne(10000));
            Assert.False(this.result.Connected);
            Assert.NotNull(this.result.Error);
        }

        [Fact]
        public void DroppedLinkIsSeenByPolling()
        {
            this.connection.Dial("user", "pass");
            Assert.True(this.completed.WaitOne(10000));
            // The link is ended through RasManager, not through this connection, so the
            // Disconnected event can only come from the connection noticing the drop itself.
            RasManager.AllActiveRasConnections.First(c => c.EntryName == this.name).HangUp();
            Assert.True(this.disconnected.WaitOne(10000));
        }
    }
}
