/*
 * Checks BroadbandManager and VpnManager against a phone book file that is new for each test. Most
 * assertions read through a manager made after the change, so they see what was written to the
 * file rather than state held in memory.
 */
using SOLBEBEX.Toolbox.RasConnect.Ras;
using System;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace SOLBEBEX.Toolbox.RasConnect.Tests
{
    public class ManagerTests
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pbk");

        [Fact]
        public void EachManagerListsItsOwnKind()
        {
            // Both managers write to the same file; each is expected to list only the entries of
            // its own kind.
            new BroadbandManager(path).Add("宽带1");
            new VpnManager(path).Add("vpn1", "vpn.example.org", false);
            Assert.Equal(new[] { "宽带1" }, new BroadbandManager(path).Select(e => e.Name));
            Assert.Equal(new[] { "vpn1" }, new VpnManager(path).Select(e => e.Name));
        }

        [Fact]
        public void SettingsAreReadBack()
        {
            new BroadbandManager(path).Add("宽带1");
            var manager = new BroadbandManager(path);
            manager.SettingDns("宽带1", IPAddress.Parse("8.8.8.8"), IPAddress.Parse("8.8.4.4"));
            manager.SettingIp("宽带1", IPAddress.Parse("192.0.2.7"));
            manager.SettingCredentials("宽带1", new NetworkCredential("user", "pass"));
            manager.SettingRemoteDefaultGateway("宽带1", false);
            // A new manager reopens the file, so this checks the saved text, including the saved
            // password.
            var entry = new BroadbandManager(path)["宽带1"];
            Assert.Equal(IPAddress.Parse("8.8.8.8"), entry.DnsAddress);
            Assert.Equal(IPAddress.Parse("8.8.4.4"), entry.DnsAddressAlt);
            Assert.Equal(IPAddress.Parse("192.0.2.7"), entry.IPAddress);
            Assert.Equal("pass", entry.GetCredentials().Password);
            Assert.False(entry.Options.RemoteDefaultGateway);
            // Null clears the login; once reloaded, the entry must report no credentials at all.
            manager.SettingCredentials("宽带1", null);
            Assert.Null(new BroadbandManager(path)["宽带1"].GetCredentials());
        }

        [Fact]
        public void VpnUpdateChangesTheServer()
        {
            new VpnManager(path).Add("vpn1", "vpn.example.org", false);
            new VpnManager(path).Update("vpn1", "192.0.2.1", true);
            var entry = new VpnManager(path)["vpn1"];
            Assert.Equal("192.0.2.1", entry.PhoneNumber);
            Assert.True(entry.Options.RemoteDefaultGateway);
        }

        [Fact]
        public void MissingNameChangesNothing()
        {
            var manager = new BroadbandManager(path);
            manager.Add("宽带1");
            // The file text is taken after the add so that every call on the unknown name "x" can
            // be checked to leave it unchanged.
            var before = File.ReadAllText(path);
            manager.SettingDns("x", IPAddress.Loopback, null);
            manager.SettingIp("x", IPAddress.Loopback);
            manager.SettingCredentials("x", new NetworkCredential("user", "pass"));
            manager.SettingRemoteDefaultGateway("x", false);
            manager.Remove("x");
            Assert.Equal(before, File.ReadAllText(path));
        }

        [Fact]
        public void RemoveRemovesTheEntry()
        {
            var manager = new BroadbandManager(path);
            manager.Add("宽带1");
            manager.Add("宽带2");
            manager.Remove("宽带1");
            // The same manager is enumerated, so it must drop the entry from what it holds in
            // memory, not only from the file.
            Assert.Equal(new[] { "宽带2" }, manager.Select(e => e.Name));
        }
    }
}
