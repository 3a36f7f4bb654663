using System.Windows.Forms;
namespace SOLBEBEX.Toolbox.RasConnect
{
    partial class FormRouteAdd
    {
    }
}
