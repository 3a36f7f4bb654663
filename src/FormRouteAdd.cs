/*
 * Modal dialog that asks for a route's destination address and mask. A caller uses Show(out, out),
 * which blocks in ShowDialog until the form closes and then returns the two addresses along with
 * the result field. Only buttonEnter_Click sets that field to OK, and only after both texts parse.
 */
using System;
using System.Windows.Forms;
using System.Net;

namespace SOLBEBEX.Toolbox.RasConnect
{
    public partial class FormRouteAdd: Form
    {
        public FormRouteAdd() {
            // Default for any close that does not go through a successful buttonEnter_Click, such
            // as Escape, which reaches buttonCancel through CancelButton.
            result = DialogResult.Cancel;
            this.InitializeComponent();
        }
        /// <summary>
        /// Returns the result field rather than ShowDialog's own value. On Cancel the outputs may
        /// be null.
        /// </summary>
        public DialogResult Show(out IPAddress destination,out IPAddress mask)
        {
            this.ShowDialog();
            destination = this.destination;
            mask = this.mask;
            return result;
        }
        private void buttonEnter_Click(object sender, EventArgs e)
        {
            try
            {
                // IPAddress.Parse throws on bad text. The catch keeps the dialog open so the user
                // can correct it, and result stays as it was.
                destination = IPAddress.Parse(textBoxDestination.Text);
                mask = IPAddress.Parse(textBoxMask.Text);
            }
            catch { MessageBox.Show("请输入正确IP地址", "操作失败", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); return; }
            result = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            result = DialogResult.Cancel;
            this.Close();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxDestination = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxMask = new System.Windows.Forms.TextBox();
            this.buttonEnter = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Desk";
            // 
            // textBoxDestination
            // 
            this.textBoxDestination.Location = new System.Drawing.Point(47, 12);
            this.textBoxDestination.Name = "textBoxDestination";
            this.textBoxDestination.Size = new System.Drawing.Size(100, 21);
            this.textBoxDestination.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "Mask";
            // 
            // textBoxMask
            // 
            this.textBoxMask.Location = new System.Drawing.Point(47, 39);
            this.textBoxMask.Name = "textBoxMask";
            this.textBoxMask.Size = new System.Drawing.Size(100, 21);
            this.textBoxMask.TabIndex = 3;
            // 
            // buttonEnter
            // 
            this.buttonEnter.Location = new System.Drawing.Point(153, 11);
            this.buttonEnter.Name = "buttonEnter";
            this.buttonEnter.Size = new System.Drawing.Size(75, 23);
            this.buttonEnter.TabIndex = 4;
            this.buttonEnter.Text = "确定";
            this.buttonEnter.UseVisualStyleBackColor = true;
            this.buttonEnter.Click += new System.EventHandler(this.buttonEnter_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(153, 38);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FormRouteAdd
            // 
            this.AcceptButton = this.buttonEnter;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(240, 72);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonEnter);
            this.Controls.Add(this.textBoxMask);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxDestination);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormRouteAdd";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormRouteAdd";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private DialogResult result;
        private IPAddress destination;
        private IPAddress mask;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxDestination;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxMask;
        private System.Windows.Forms.Button buttonEnter;
        private System.Windows.Forms.Button buttonCancel;
    }
}
