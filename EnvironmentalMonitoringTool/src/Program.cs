/*
 * Starts the application by running a FrmMainNew window on the message loop until that window
 * closes.
 */
using System;

namespace EnvironmentalMonitoringTool
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：环境检测主窗体
        /// </summary>
        [STAThread]
        static void Main()
        {
            System.Windows.Forms.Application.Run(new FrmMainNew());
        }
    }
}
