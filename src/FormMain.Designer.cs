namespace SOLBEBEX.Toolbox.RasConnect
{
    partial class FormMain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.radioButtonBroadband = new System.Windows.Forms.RadioButton();
            this.radioButtonVpn = new System.Windows.Forms.RadioButton();
            this.listBoxEntries = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxServer = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxDns = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxDnsAlt = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxIp = new System.Windows.Forms.TextBox();
            this.checkBoxRemoteDefaultGateway = new System.Windows.Forms.CheckBox();
            this.buttonNew = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.buttonDisconnect = new System.Windows.Forms.Button();
            this.buttonRouteAdd = new System.Windows.Forms.Button();
            this.labelState = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.radioButtonBroadband.AutoSize = true;
            this.radioButtonBroadband.Checked = true;
            this.radioButtonBroadband.Location = new System.Drawing.Point(12, 12);
            this.radioButtonBroadband.Name = "radioButtonBroadband";
            this.radioButtonBroadband.TabIndex = 0;
            this.radioButtonBroadband.Text = "宽带";
            this.radioButtonBroadband.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.radioButtonVpn.AutoSize = true;
            this.radioButtonVpn.Location = new System.Drawing.Point(70, 12);
            this.radioButtonVpn.Name = "radioButtonVpn";
            this.radioButtonVpn.TabIndex = 1;
            this.radioButtonVpn.Text = "VPN";
            this.radioButtonVpn.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.listBoxEntries.Location = new System.Drawing.Point(12, 36);
            this.listBoxEntries.Name = "listBoxEntries";
            this.listBoxEntries.Size = new System.Drawing.Size(150, 268);
            this.listBoxEntries.TabIndex = 2;
            this.listBoxEntries.SelectedIndexChanged += new System.EventHandler(this.listBoxEntries_SelectedIndexChanged);
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(176, 39);
            this.label1.Name = "label1";
            this.label1.TabIndex = 3;
            this.label1.Text = "名称";
            this.textBoxName.Location = new System.Drawing.Point(240, 36);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(160, 21);
            this.textBoxName.TabIndex = 4;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(176, 66);
            this.label2.Name = "label2";
            this.label2.TabIndex = 5;
            this.label2.Text = "服务器";
            this.textBoxServer.Location = new System.Drawing.Point(240, 63);
            this.textBoxServer.Name = "textBoxServer";
            this.textBoxServer.Size = new System.Drawing.Size(160, 21);
            this.textBoxServer.TabIndex = 6;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(176, 93);
            this.label3.Name = "label3";
            this.label3.TabIndex = 7;
            this.label3.Text = "用户名";
            this.textBoxUserName.Location = new System.Drawing.Point(240, 90);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(160, 21);
            this.textBoxUserName.TabIndex = 8;
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(176, 120);
            this.label4.Name = "label4";
            this.label4.TabIndex = 9;
            this.label4.Text = "密码";
            this.textBoxPassword.Location = new System.Drawing.Point(240, 117);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(160, 21);
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.TabIndex = 10;
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(176, 147);
            this.label5.Name = "label5";
            this.label5.TabIndex = 11;
            this.label5.Text = "DNS";
            this.textBoxDns.Location = new System.Drawing.Point(240, 144);
            this.textBoxDns.Name = "textBoxDns";
            this.textBoxDns.Size = new System.Drawing.Size(160, 21);
            this.textBoxDns.TabIndex = 12;
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(176, 174);
            this.label6.Name = "label6";
            this.label6.TabIndex = 13;
            this.label6.Text = "备用DNS";
            this.textBoxDnsAlt.Location = new System.Drawing.Point(240, 171);
            this.textBoxDnsAlt.Name = "textBoxDnsAlt";
            this.textBoxDnsAlt.Size = new System.Drawing.Size(160, 21);
            this.textBoxDnsAlt.TabIndex = 14;
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(176, 201);
            this.label7.Name = "label7";
            this.label7.TabIndex = 15;
            this.label7.Text = "IP";
            this.textBoxIp.Location = new System.Drawing.Point(240, 198);
            this.textBoxIp.Name = "textBoxIp";
            this.textBoxIp.Size = new System.Drawing.Size(160, 21);
            this.textBoxIp.TabIndex = 16;
            this.checkBoxRemoteDefaultGateway.AutoSize = true;
            this.checkBoxRemoteDefaultGateway.Location = new System.Drawing.Point(178, 227);
            this.checkBoxRemoteDefaultGateway.Name = "checkBoxRemoteDefaultGateway";
            this.checkBoxRemoteDefaultGateway.TabIndex = 17;
            this.checkBoxRemoteDefaultGateway.Text = "使用远程默认网关";
            this.buttonNew.Location = new System.Drawing.Point(176, 252);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(75, 23);
            this.buttonNew.TabIndex = 18;
            this.buttonNew.Text = "新建";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            this.buttonSave.Location = new System.Drawing.Point(257, 252);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 19;
            this.buttonSave.Text = "保存";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            this.buttonRemove.Location = new System.Drawing.Point(338, 252);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(75, 23);
            this.buttonRemove.TabIndex = 20;
            this.buttonRemove.Text = "删除";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            this.buttonConnect.Location = new System.Drawing.Point(176, 281);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(75, 23);
            this.buttonConnect.TabIndex = 21;
            this.buttonConnect.Text = "连接";
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            this.buttonDisconnect.Location = new System.Drawing.Point(257, 281);
            this.buttonDisconnect.Name = "buttonDisconnect";
            this.buttonDisconnect.Size = new System.Drawing.Size(75, 23);
            this.buttonDisconnect.TabIndex = 22;
            this.buttonDisconnect.Text = "断开";
            this.buttonDisconnect.Click += new System.EventHandler(this.buttonDisconnect_Click);
            this.buttonRouteAdd.Location = new System.Drawing.Point(338, 281);
            this.buttonRouteAdd.Name = "buttonRouteAdd";
            this.buttonRouteAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonRouteAdd.TabIndex = 23;
            this.buttonRouteAdd.Text = "添加路由";
            this.buttonRouteAdd.Click += new System.EventHandler(this.buttonRouteAdd_Click);
            this.labelState.AutoSize = true;
            this.labelState.Location = new System.Drawing.Point(12, 316);
            this.labelState.Name = "labelState";
            this.labelState.TabIndex = 24;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(422, 337);
            this.Controls.Add(this.labelState);
            this.Controls.Add(this.buttonRouteAdd);
            this.Controls.Add(this.buttonDisconnect);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonNew);
            this.Controls.Add(this.checkBoxRemoteDefaultGateway);
            this.Controls.Add(this.textBoxIp);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBoxDnsAlt);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBoxDns);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxUserName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxServer);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBoxEntries);
            this.Controls.Add(this.radioButtonVpn);
            this.Controls.Add(this.radioButtonBroadband);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ras连接";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton radioButtonBroadband;
        private System.Windows.Forms.RadioButton radioButtonVpn;
        private System.Windows.Forms.ListBox listBoxEntries;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxServer;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxUserName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxDns;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxDnsAlt;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxIp;
        private System.Windows.Forms.CheckBox checkBoxRemoteDefaultGateway;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button buttonDisconnect;
        private System.Windows.Forms.Button buttonRouteAdd;
        private System.Windows.Forms.Label labelState;
    }
}
