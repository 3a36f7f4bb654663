/*
 * RasManager for VPN entries. Add creates an entry for a server on the first VPN device, requires
 * MS-CHAPv2, and sets whether the remote network's gateway becomes the default route. Update
 * rewrites those same settings on an existing entry.
 */
using DotRas;
using System.Linq;

namespace SOLBEBEX.Toolbox.RasConnect.Ras
{
    class VpnManager: RasManager
    {
        public VpnManager(string phoneBookPath) : base(phoneBookPath, RasDeviceType.Vpn) { }
        public VpnManager(RasPhoneBookType phoneBookType) : this(RasPhoneBook.GetPhoneBookPath(phoneBookType)) { }
        public VpnManager() : this(RasPhoneBookType.AllUsers) { }

        public RasEntry Add(string name, string serverAddress, bool remoteDefaultGateway)
        {
            using (var phoneBook = new RasPhoneBook())
            {
                phoneBook.Open(this.PhoneBookPath);
                // First throws InvalidOperationException when no VPN device is installed, so
                // nothing is added then.
                var entry = RasEntry.CreateVpnEntry(name, serverAddress, RasVpnStrategy.Default, RasDevice.GetDevices().First(o => o.DeviceType == RasDeviceType.Vpn));
                entry.Options.RequireMSChap2 = true;
                entry.Options.RemoteDefaultGateway = remoteDefaultGateway;
                phoneBook.Entries.Add(entry);
                return entry;
            }
        }

        /// <summary>
        /// Does nothing for an unknown name. The server address is stored in the entry's
        /// PhoneNumber, which is where Add's server address also ends up.
        /// </summary>
        public void Update(string name, string serverAddress, bool remoteDefaultGateway)
        {
            using (var phoneBook = new RasPhoneBook())
            {
                phoneBook.Open(this.PhoneBookPath);
                if (!phoneBook.Entries.Contains(name)) return;
                var entry = phoneBook.Entries[name];
                entry.PhoneNumber = serverAddress;
                // Set again so an entry that did not come from Add also ends up requiring
                // MS-CHAPv2.
                entry.Options.RequireMSChap2 = true;
                entry.Options.RemoteDefaultGateway = remoteDefaultGateway;
                entry.Update();
            }
        }
    }
}
