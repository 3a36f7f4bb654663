/*
 * Base for managers that work on one phone-book file and one RAS device type. The indexer, the
 * Setting methods, Remove, enumeration and ActiveConnections each open a fresh RasPhoneBook at
 * PhoneBookPath, so every call sees the file's current entries. The Setting methods and Remove
 * return silently when the named entry is absent. AllActiveRasConnections returns every active
 * connection, while the instance views keep only the manager's device type.
 */
using DotRas;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace SOLBEBEX.Toolbox.RasConnect.Ras
{
    abstract class RasManager : IEnumerable<RasEntry>
    {
        public static IEnumerable<RasConnection> AllActiveRasConnections
        {
            get { return RasConnection.GetActiveConnections(); }
        }

        protected RasDeviceType DeviceType { get; private set; }
        public string PhoneBookPath { get; private set; }
        public IEnumerable<RasConnection> AllActiveConnections
        {
            // Filters by device type only, so it includes connections dialed from other phone
            // books.
            get { return RasConnection.GetActiveConnections().Where(c => c.Device.DeviceType == DeviceType); }
        }
        /// <summary>
        /// Narrower than AllActiveConnections, because the connection's entry name must also be in
        /// this phone book. ToList runs the filter before the phone book is disposed, since the
        /// lambda reads its entries.
        /// </summary>
        public IEnumerable<RasConnection> ActiveConnections
        {
            get
            {
                using (var usersPhoneBook = new RasPhoneBook())
                {
                    usersPhoneBook.Open(this.PhoneBookPath);
                    return RasConnection.GetActiveConnections().Where(c => c.Device.DeviceType == DeviceType && usersPhoneBook.Entries.Contains(c.EntryName)).ToList();
                }
            }
        }
        /// <summary>
        /// Opens the phone book on each access and returns the named entry from it.
        /// </summary>
        public RasEntry this[string name]
        {
            get { var phoneBook = new RasPhoneBook(); phoneBook.Open(this.PhoneBookPath); return phoneBook.Entries[name]; }
        }

        public RasManager(string phoneBookPath, RasDeviceType deviceType)
        {
            this.PhoneBookPath = phoneBookPath;
            this.DeviceType = deviceType;
        }

        public void SettingDns(string name, IPAddress dnsAddress, IPAddress dnsAddressAlt)
        {
            using (var phoneBook = new RasPhoneBook())
            {
                phoneBook.Open(this.PhoneBookPath);
                if (!phoneBook.Entries.Contains(name)) return;
                var entry = phoneBook.Entries[name];
                entry.DnsAddress = dnsAddress;
                entry.DnsAddressAlt = dnsAddressAlt;
                // Update writes the changed addresses back to the entry in the phone book.
                entry.Update();
            }
        }

        public void SettingIp(string name, IPAddress ipAddress)
        {
            using (var phoneBook = new RasPhoneBook())
            {
                phoneBook.Open(this.PhoneBookPath);
                if (!phoneBook.Entries.Contains(name)) return;
                var entry = phoneBook.Entries[name];
                entry.IPAddress = ipAddress;
                entry.Update();
            }
        }

        public void SettingCredentials(string name, NetworkCredential credentials)
        {
            using (var phoneBook = new RasPhoneBook())
            {
                phoneBook.Open(this.PhoneBookPath);
                if (!phoneBook.Entries.Contains(name)) return;
                var entry = phoneBook.Entries[name];
                // A null argument clears the saved credentials instead of storing new ones.
                if (credentials == null) entry.ClearCredentials();
                else entry.UpdateCredentials(credentials);
            }
        }

        public void SettingRemoteDefaultGateway(string name, bool remoteDefaultGateway)
        {
            using (var phoneBook = new RasPhoneBook())
            {
                phoneBook.Open(this.PhoneBookPath);
                if (!phoneBook.Entries.Contains(name)) return;
                var entry = phoneBook.Entries[name];
                entry.Options.RemoteDefaultGateway = remoteDefaultGateway;
                entry.Update();
            }
        }

        public void Remove(string name)
        {
            using (var phoneBook = new RasPhoneBook())
            {
                phoneBook.Open(this.PhoneBookPath);
                // Checked first, so removing an unknown name does nothing.
                if (phoneBook.Entries.Contains(name)) phoneBook.Entries.Remove(name);
            }
        }

        #region 接口实现
        public IEnumerator<RasEntry> GetEnumerator()
        {
            using (var phoneBook = new RasPhoneBook())
            {
                phoneBook.Open(this.PhoneBookPath);
                // The filter runs here, over the phone book opened here, before it is disposed.
                // Entries of other device types are never returned.
                return phoneBook.Entries.Where(c => c.Device.DeviceType == DeviceType).ToList().GetEnumerator();
            }
        }
        /// <summary>
        /// The non-generic form returns the same filtered snapshot.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            using (var phoneBook = new RasPhoneBook())
            {
                phoneBook.Open(this.PhoneBookPath);
                return phoneBook.Entries.Where(c => c.Device.DeviceType == DeviceType).ToList().GetEnumerator();
            }
        }
        #endregion
    }
}
