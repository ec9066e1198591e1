// Placeholder: the Comm.Controls namespace that FrmInstall and ApplicationUpdateManager import; 019_CommControls (issue 6) brings it. Delete at merge.
namespace Comm.Controls
{
}
