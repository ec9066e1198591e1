using System;
using System.Windows.Forms;

namespace CATest
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：单独启动时主窗体没有Tag，CA类型和签章组件取自设置
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmMain());
        }
    }
}
