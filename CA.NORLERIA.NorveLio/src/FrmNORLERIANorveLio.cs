using System.Windows.Forms;

namespace CA.NORLERIA.NorveLio
{
    /// <summary>
    /// NorveLio证书窗体(插件中仅声明)
    /// </summary>
    public class FrmNORLERIANorveLio : Form
    {
    }
}
