/*
 * Main window that lists the phone-book entries of either the broadband or the VPN manager, chosen
 * by the radio buttons. It edits an entry's server, credentials, DNS, IP and gateway settings,
 * then dials or hangs up that entry. The first Connect for an entry name creates one
 * RasDialConnection and stores it in connections. State display, Disconnect and route adding all
 * work only through that stored object. SecondStarted arrives on the Kernel's thread and is
 * marshalled with BeginInvoke to bring this window forward.
 */
using DotRas;
using SOLBEBEX.Toolbox.RasConnect.Component;
using SOLBEBEX.Toolbox.RasConnect.Ras;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace SOLBEBEX.Toolbox.RasConnect
{
    public partial class FormMain: Form
    {
        public FormMain()
        {
            InitializeComponent();
            // Reading Kernel.Instance here creates the Kernel on first use, which starts its
            // semaphore listener.
            Kernel.Instance.SecondStarted += Kernel_SecondStarted;
            this.RefreshEntries();
        }

        private RasManager Manager
        {
            // The cast gives both branches the RasManager type that the conditional operator
            // needs.
            get { return this.radioButtonVpn.Checked ? (RasManager)Kernel.Instance.VpnManager : Kernel.Instance.BroadbandManager; }
        }

        private string EntryName
        {
            // This is null when nothing is selected; the handlers below return early in that case.
            get { return (string)this.listBoxEntries.SelectedItem; }
        }

        private void Kernel_SecondStarted(object sender, EventArgs e)
        {
            // Raised on the Kernel's thread.
            this.BeginInvoke(new Action(() =>
            {
                this.Show();
                // A minimized window is restored before Activate so that it actually appears.
                if (this.WindowState == FormWindowState.Minimized) this.WindowState = FormWindowState.Normal;
                this.Activate();
            }));
        }

        private void RefreshEntries()
        {
            // Only VPN entries carry a server, so the field is disabled for broadband.
            this.textBoxServer.Enabled = this.radioButtonVpn.Checked;
            this.listBoxEntries.Items.Clear();
            this.listBoxEntries.Items.AddRange(this.Manager.Select(c => c.Name).ToArray());
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // A switch raises CheckedChanged on both buttons, one of them unchecking; only the
            // newly checked one rebuilds the list, so it is filled once.
            if (((RadioButton)sender).Checked) this.RefreshEntries();
        }

        private void listBoxEntries_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.EntryName == null) return;
            var entry = this.Manager[this.EntryName];
            var credentials = entry.GetCredentials();
            this.textBoxName.Text = entry.Name;
            this.textBoxServer.Text = this.radioButtonVpn.Checked ? entry.PhoneNumber : "";
            this.textBoxUserName.Text = credentials != null ? credentials.UserName : "";
            this.textBoxPassword.Text = credentials != null ? credentials.Password : "";
            this.textBoxDns.Text = ToText(entry.DnsAddress);
            this.textBoxDnsAlt.Text = ToText(entry.DnsAddressAlt);
            this.textBoxIp.Text = ToText(entry.IPAddress);
            this.checkBoxRemoteDefaultGateway.Checked = entry.Options.RemoteDefaultGateway;
            // A connection dialed from this form reports its own State. Otherwise, any active
            // connection of the manager with this entry name counts as Connected, and anything
            // else is Disconnected.
            var state = this.connections.ContainsKey(this.EntryName) ? this.connections[this.EntryName].State
                : this.Manager.ActiveConnections.Any(c => c.EntryName == this.EntryName) ? RasConnectionState.Connected : RasConnectionState.Disconnected;
            this.labelState.Text = this.EntryName + ": " + state;
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            try
            {
                // A VPN entry needs the server text, while a broadband entry is created from the
                // name and gateway flag alone. On failure the method returns before the list is
                // refreshed.
                if (this.radioButtonVpn.Checked) Kernel.Instance.VpnManager.Add(this.textBoxName.Text, this.textBoxServer.Text, this.checkBoxRemoteDefaultGateway.Checked);
                else Kernel.Instance.BroadbandManager.Add(this.textBoxName.Text, this.checkBoxRemoteDefaultGateway.Checked);
            }
            catch (Exception ex) { ShowError(ex.Message); return; }
            this.RefreshEntries();
            // Selecting by name raises SelectedIndexChanged, which reloads the fields from the
            // stored entry.
            this.listBoxEntries.SelectedItem = this.textBoxName.Text;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            IPAddress dns, dnsAlt, ip;
            if (this.EntryName == null) return;
            // A blank field parses to a null address, meaning not set. Any non-blank invalid field
            // stops the save before anything is written.
            if (!TryParse(this.textBoxDns.Text, out dns) || !TryParse(this.textBoxDnsAlt.Text, out dnsAlt) || !TryParse(this.textBoxIp.Text, out ip))
            {
                ShowError("请输入正确IP地址");
                return;
            }
            try
            {
                // The settings are written one after another, so if a later one throws, the
                // earlier ones stay saved.
                this.Manager.SettingDns(this.EntryName, dns, dnsAlt);
                this.Manager.SettingIp(this.EntryName, ip);
                // An empty user name stores null credentials instead of an empty pair.
                this.Manager.SettingCredentials(this.EntryName, this.textBoxUserName.Text.Length == 0 ? null : new NetworkCredential(this.textBoxUserName.Text, this.textBoxPassword.Text));
                // For VPN, Update also writes the server text together with the gateway flag;
                // broadband only gets the gateway flag.
                if (this.radioButtonVpn.Checked) Kernel.Instance.VpnManager.Update(this.EntryName, this.textBoxServer.Text, this.checkBoxRemoteDefaultGateway.Checked);
                else this.Manager.SettingRemoteDefaultGateway(this.EntryName, this.checkBoxRemoteDefaultGateway.Checked);
            }
            catch (Exception ex) { ShowError(ex.Message); }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (this.EntryName == null) return;
            try { this.Manager.Remove(this.EntryName); }
            catch (Exception ex) { ShowError(ex.Message); }
            // The list is refreshed even when Remove failed.
            this.RefreshEntries();
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            if (this.EntryName == null) return;
            // One connection per entry name is created once and reused for later dials, so the
            // event handlers are subscribed only once.
            if (!this.connections.ContainsKey(this.EntryName))
            {
                var connection = new RasDialConnection(this.Manager.PhoneBookPath, this.EntryName, this);
                connection.StateChanged += Connection_StateChanged;
                connection.DialCompleted += Connection_DialCompleted;
                this.connections[this.EntryName] = connection;
            }
            try
            {
                // With a user name, the typed credentials are dialed; otherwise Dial runs without
                // arguments.
                if (this.textBoxUserName.Text.Length != 0) this.connections[this.EntryName].Dial(this.textBoxUserName.Text, this.textBoxPassword.Text);
                else this.connections[this.EntryName].Dial();
            }
            catch (Exception ex) { ShowError(ex.Message); }
        }

        private void buttonDisconnect_Click(object sender, EventArgs e)
        {
            // Only connections dialed from this form can be hung up here.
            if (this.EntryName != null && this.connections.ContainsKey(this.EntryName)) this.connections[this.EntryName].Disconnect();
        }

        private void buttonRouteAdd_Click(object sender, EventArgs e)
        {
            IPAddress destination, mask;
            // A route needs a connection made in this form that is currently Connected, because
            // that connection's IP address becomes the gateway.
            if (this.EntryName == null || !this.connections.ContainsKey(this.EntryName) || this.connections[this.EntryName].State != RasConnectionState.Connected)
            {
                ShowError("请先连接");
                return;
            }
            using (var form = new FormRouteAdd())
            {
                // Anything other than OK leaves the route unadded; the out values are read only
                // after OK.
                if (form.Show(out destination, out mask) != DialogResult.OK) return;
            }
            try
            {
                // A false result means the route command exited with a non-zero code.
                if (!Kernel.Instance.AddRoute(destination, mask, this.connections[this.EntryName].IPAddress)) ShowError("添加路由失败");
            }
            catch (Exception ex) { ShowError(ex.Message); }
        }

        private void Connection_StateChanged(object sender, Ras.StateChangedEventArgs e)
        {
            // The error message is appended only when ErrorCode is non-zero.
            this.labelState.Text = ((RasDialConnection)sender).EntryName + ": " + e.State + (e.ErrorCode != 0 ? " " + e.ErrorMessage : "");
        }

        private void Connection_DialCompleted(object sender, DialCompletedEventArgs e)
        {
            var connection = (RasDialConnection)sender;
            // The checks run in order Connected, Cancelled, Error; if none holds, the label keeps
            // its last text.
            if (e.Connected) this.labelState.Text = string.Format("{0}: 已连接 IP {1} 服务器 {2}", connection.EntryName, connection.IPAddress, connection.ServerIPAddress);
            else if (e.Cancelled) this.labelState.Text = connection.EntryName + ": 已取消";
            else if (e.Error != null) this.labelState.Text = connection.EntryName + ": " + e.Error.Message;
        }

        private static bool TryParse(string text, out IPAddress address)
        {
            address = null;
            // Blank text, such as "  ", returns true with a null address. Otherwise
            // IPAddress.TryParse decides, and "10.0.0.x" gives false.
            return text.Trim().Length == 0 || IPAddress.TryParse(text.Trim(), out address);
        }

        private static string ToText(IPAddress address)
        {
            // Null becomes empty text, the reverse of the blank case in TryParse.
            return address != null ? address.ToString() : "";
        }

        private static void ShowError(string message)
        {
            MessageBox.Show(message, "操作失败", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        #region 变量
        /// <summary>
        /// These objects are keyed by entry name and are kept for the life of the form, even after
        /// the entry is removed. A later entry with the same name therefore reuses the stored
        /// object.
        /// </summary>
        private Dictionary<string, RasDialConnection> connections = new Dictionary<string, RasDialConnection>();
        #endregion
    }
}
