// Stand-in for DotRas and the Windows Remote Access Service behind it, which these machines lack.
// The phone book is a real rasphone.pbk file in INI form, one [name] section an entry; the saved
// login, which Windows keeps elsewhere, is kept in the entry's section too. Like the library's, the
// phone book is a component, to be disposed when done with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;

namespace DotRas
{
    /// <summary>
    /// Keeps the phone book as one text file: Open splits it into [name] sections and builds each
    /// entry from that section's key=value pairs, with a trailing "[]" line flushing the last
    /// section. Add, a Remove that finds its name, Update and each credential change rewrite the
    /// whole file from every entry's Lines, so keys an entry does not write are lost on the next
    /// save.
    /// </summary>
    public enum RasPhoneBookType { AllUsers }
    public enum RasDeviceType { Vpn, PPPoE }
    public enum RasVpnStrategy { Default }

    public class RasPhoneBook : Component
    {
        public RasEntryCollection Entries { get; private set; }
        internal string Path { get; private set; }

        public RasPhoneBook()
        {
            this.Entries = new RasEntryCollection(this);
        }

        public static string GetPhoneBookPath(RasPhoneBookType phoneBookType)
        {
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Microsoft", "Network", "Connections", "Pbk", "rasphone.pbk");
        }

        /// <summary>
        /// A missing file is an empty phone book.
        /// </summary>
        public void Open(string phoneBookPath)
        {
            this.Path = phoneBookPath;
            if (!File.Exists(phoneBookPath)) return;
            Dictionary<string, string> values = null;
            foreach (var line in File.ReadAllLines(phoneBookPath).Select(l => l.Trim()).Concat(new[] { "[]" }))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    if (values != null) this.Entries.Load(new RasEntry(values));
                    values = new Dictionary<string, string> { { "Name", line.Substring(1, line.Length - 2) } };
                }
                else if (values != null && line.Contains("="))
                {
                    values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
            }
        }

        internal void Save()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(this.Path)));
            File.WriteAllLines(this.Path, this.Entries.SelectMany(e => e.Lines()));
        }
    }

    public class RasEntryCollection : IEnumerable<RasEntry>
    {
        internal RasEntryCollection(RasPhoneBook owner)
        {
            this.owner = owner;
        }

        public RasEntry this[string name]
        {
            get { return this.entries.FirstOrDefault(e => e.Name == name); }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public void Add(RasEntry item)
        {
            if (string.IsNullOrEmpty(item.Name) || this.Contains(item.Name)) throw new ArgumentException("The entry name is empty or already used.", "item");
            this.Load(item);
            this.owner.Save();
        }

        public bool Remove(string name)
        {
            if (!this.entries.Remove(this[name])) return false;
            this.owner.Save();
            return true;
        }

        internal void Load(RasEntry item)
        {
            item.Owner = this.owner;
            this.entries.Add(item);
        }

        public IEnumerator<RasEntry> GetEnumerator()
        {
            return this.entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private RasPhoneBook owner;
        private List<RasEntry> entries = new List<RasEntry>();
    }

    public class RasEntryOptions
    {
        public bool RemoteDefaultGateway { get; set; }
        public bool RequireMSChap2 { get; set; }
    }

    public class RasEntry
    {
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public RasDevice Device { get; set; }
        public IPAddress IPAddress { get; set; }
        public IPAddress DnsAddress { get; set; }
        public IPAddress DnsAddressAlt { get; set; }
        public RasEntryOptions Options { get; private set; }
        internal RasPhoneBook Owner { get; set; }

        private RasEntry(string name, RasDevice device)
        {
            this.Name = name;
            this.Device = device;
            this.Options = new RasEntryOptions();
        }

        internal RasEntry(Dictionary<string, string> values) : this(values["Name"], RasDevice.GetDevices().FirstOrDefault(d => d.Name == Value(values, "Device")))
        {
            this.PhoneNumber = Value(values, "PhoneNumber");
            this.IPAddress = Address(values, "IpAddress");
            this.DnsAddress = Address(values, "IpDnsAddress");
            this.DnsAddressAlt = Address(values, "IpDns2Address");
            this.Options.RemoteDefaultGateway = Value(values, "IpPrioritizeRemote") == "1";
            this.Options.RequireMSChap2 = Value(values, "RequireMsChap2") == "1";
            if (Value(values, "UserName") != "") this.credentials = new NetworkCredential(values["UserName"], Value(values, "Password"));
        }

        public static RasEntry CreateBroadbandEntry(string name, RasDevice device, bool useRemoteDefaultGateway)
        {
            var entry = new RasEntry(name, device);
            entry.Options.RemoteDefaultGateway = useRemoteDefaultGateway;
            return entry;
        }

        public static RasEntry CreateVpnEntry(string name, string serverAddress, RasVpnStrategy strategy, RasDevice device)
        {
            var entry = new RasEntry(name, device);
            entry.PhoneNumber = serverAddress;
            return entry;
        }

        public bool Update()
        {
            this.Owner.Save();
            return true;
        }

        /// <summary>
        /// Null when no login is saved.
        /// </summary>
        public NetworkCredential GetCredentials()
        {
            return this.credentials;
        }

        public bool UpdateCredentials(NetworkCredential credentials)
        {
            this.credentials = credentials;
            return this.Update();
        }

        public bool ClearCredentials()
        {
            return this.UpdateCredentials(null);
        }

        internal IEnumerable<string> Lines()
        {
            yield return "[" + this.Name + "]";
            yield return "Device=" + (this.Device != null ? this.Device.Name : "");
            yield return "PhoneNumber=" + this.PhoneNumber;
            yield return "IpAddress=" + this.IPAddress;
            yield return "IpDnsAddress=" + this.DnsAddress;
            yield return "IpDns2Address=" + this.DnsAddressAlt;
            yield return "IpPrioritizeRemote=" + (this.Options.RemoteDefaultGateway ? 1 : 0);
            yield return "RequireMsChap2=" + (this.Options.RequireMSChap2 ? 1 : 0);
            yield return "UserName=" + (this.credentials != null ? this.credentials.UserName : "");
            yield return "Password=" + (this.credentials != null ? this.credentials.Password : "");
            yield return "";
        }

        private static string Value(Dictionary<string, string> values, string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : "";
        }

        private static IPAddress Address(Dictionary<string, string> values, string key)
        {
            IPAddress address;
            return IPAddress.TryParse(Value(values, key), out address) ? address : null;
        }

        private NetworkCredential credentials;
    }

    public class RasDevice
    {
        internal string Name { get; private set; }
        public RasDeviceType DeviceType { get; private set; }

        private RasDevice(string name, RasDeviceType deviceType)
        {
            this.Name = name;
            this.DeviceType = deviceType;
        }

        /// <summary>
        /// A plain device list: one PPPoE and one VPN miniport.
        /// </summary>
        public static RasDevice[] GetDevices()
        {
            // The list is fixed here and Name is internal; DotRas asks Windows for the installed
            // devices and makes the name public.
            return new[] { new RasDevice("WAN Miniport (PPPOE)", RasDeviceType.PPPoE), new RasDevice("WAN Miniport (IKEv2)", RasDeviceType.Vpn) };
        }
    }
}
