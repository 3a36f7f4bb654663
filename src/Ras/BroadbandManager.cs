/*
 * RasManager for PPPoE entries. The constructors resolve a phone-book path, all-users by default,
 * and Add creates a broadband entry on the first PPPoE device and stores it in that phone book.
 */
using DotRas;
using System.Linq;

namespace SOLBEBEX.Toolbox.RasConnect.Ras
{
    class BroadbandManager: RasManager
    {
        public BroadbandManager(string phoneBookPath) : base(phoneBookPath, RasDeviceType.PPPoE) { }
        public BroadbandManager(RasPhoneBookType phoneBookType) : this(RasPhoneBook.GetPhoneBookPath(phoneBookType)) { }
        public BroadbandManager() : this(RasPhoneBookType.AllUsers) { }

        public RasEntry Add(string name, bool remoteDefaultGateway = true)
        {
            using (var phoneBook = new RasPhoneBook())
            {
                phoneBook.Open(PhoneBookPath);
                // First throws InvalidOperationException when no PPPoE device exists, before
                // anything is added.
                var entry = RasEntry.CreateBroadbandEntry(name, RasDevice.GetDevices().First(o => o.DeviceType == RasDeviceType.PPPoE), remoteDefaultGateway);
                phoneBook.Entries.Add(entry);
                return entry;
            }
        }
    }
}
