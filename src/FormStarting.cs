/*
 * Splash form that reads Kernel.Instance on a pool thread, then hides itself and opens FormMain.
 * Closing FormMain closes this form, which ends the Application.Run loop in Program.
 */
using SOLBEBEX.Toolbox.RasConnect.Component;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SOLBEBEX.Toolbox.RasConnect
{
    public partial class FormStarting: Form
    {
        public FormStarting()
        {
            InitializeComponent();
        }

        private async void FormStarting_Load(object sender, EventArgs e)
        {
            await Task.Factory.StartNew(() => { var kernel = Kernel.Instance; });
            // After the await, execution is back on the UI thread, so touching the form here is
            // allowed.
            Visible = false;
            var form = new FormMain();
            form.FormClosed += FormMain_FormClosed;
            form.Show();
        }

        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            Close();
        }
    }
}
