using System.Windows.Forms;

namespace CA.NORLERIA.NorveLio
{
    /// <summary>
    /// NorveLio证书窗体(插件中仅声明)
    /// </summary>
    public partial class FrmNORLERIANorveLio : Form
    {
        public FrmNORLERIANorveLio()
        {
            InitializeComponent();
        }
    }
}
