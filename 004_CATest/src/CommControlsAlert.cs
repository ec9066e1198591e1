// Placeholder: the Comm.Controls.Alert namespace that FrmShowQRCode imports; 019_CommControls (issue 6) brings it. Delete at merge.
namespace Comm.Controls.Alert
{
}
