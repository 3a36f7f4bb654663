/*
 * Checks the process-wide Kernel singleton and the route dialog: a second start is simulated
 * through a named semaphore, AddRoute is pointed at a temporary table file, and FormRouteAdd is
 * driven from its Shown event.
 */
using SOLBEBEX.Toolbox.RasConnect.Component;
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SOLBEBEX.Toolbox.RasConnect.Tests
{
    public class KernelTests
    {
        [Fact]
        public void SecondStartRaisesTheEvent()
        {
            var raised = new ManualResetEvent(false);
            Kernel.Instance.SecondStarted += (s, e) => raised.Set();
            // Releasing the named semaphore is what this test treats as another start;
            // OpenExisting throws if Kernel.Instance has not created it.
            Semaphore.OpenExisting("SOLBEBEX.Toolbox.RasConnect_Semaphore").Release();
            Assert.True(raised.WaitOne(10000));
        }

        [Fact]
        public void AddRouteRunsTheRouteCommand()
        {
            var table = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("RASCONNECT_ROUTE_TABLE", table);
            Assert.True(Kernel.Instance.AddRoute(IPAddress.Parse("10.8.0.0"), IPAddress.Parse("255.255.0.0"), IPAddress.Parse("192.0.2.9")));
            Assert.Equal("10.8.0.0 255.255.0.0 192.0.2.9", File.ReadAllText(table).Trim());
            // With an IPv6 destination AddRoute must return false; the table is not read again, so
            // whether anything was written is not checked.
            Assert.False(Kernel.Instance.AddRoute(IPAddress.IPv6Loopback, IPAddress.Parse("255.255.0.0"), IPAddress.Parse("192.0.2.9")));
        }

        [Theory]
        [InlineData("buttonEnter", DialogResult.OK)]
        [InlineData("buttonCancel", DialogResult.Cancel)]
        public void FormRouteAddReturnsWhatWasChosen(string button, DialogResult expected)
        {
            IPAddress destination, mask;
            var form = new FormRouteAdd();
            // The fields are filled and the button clicked once the form is shown, so Show returns
            // its result with no one at the screen; only the OK case has a mask worth checking.
            form.Shown += (s, e) =>
            {
                form.Controls["textBoxDestination"].Text = "10.8.0.0";
                form.Controls["textBoxMask"].Text = "255.255.0.0";
                ((Button)form.Controls[button]).PerformClick();
            };
            Assert.Equal(expected, form.Show(out destination, out mask));
            if (expected == DialogResult.OK) Assert.Equal(IPAddress.Parse("255.255.0.0"), mask);
        }
    }
}
