/*
 * Exercises each check of EnvironmentalMonitoringTool's FrmMainControl on its own, then the
 * FrmMainNew window that runs them all. Tests set up the conditions a check reads: a value in
 * ServicesConfig.config, registry keys, a class id, an installer file. Each test then asserts the
 * check's result and message and restores the old state in finally. Shared helpers edit the config
 * file in place and wait for asynchronous COM registration. The window test adds a CA and a PDF
 * type to process-wide lists and changes the current directory and PATH, so it undoes each of
 * these before returning.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Base.HtmlToPdf;
using CA.Helper;
using CA.Helper.Model;
using EnvironmentalMonitoringTool;
using Microsoft.Win32;
using PDF.Helper;
using PDF.Helper.Model;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// EnvironmentalMonitoringTool: each check of FrmMainControl and the main window's own run.
    /// </summary>
    public class EnvironmentalMonitoringToolTests
    {
        /// <summary>
        /// Service key of RPC. Tests delete and recreate it to drive the RPC check, and finally
        /// blocks always delete it again.
        /// </summary>
        private const string RpcKey = @"SYSTEM\CurrentControlSet\Services\RpcSs";

        private static FrmMainControl Checks
        {
            // Every test reaches the checks through this one accessor, FrmMainControlManager().
            get { return FrmMainControl.FrmMainControlManager(); }
        }

        /// <summary>Sets a value of the shipped ServicesConfig.config and returns the old one.</summary>
        private static string SetService(string key, string value)
        {
            // The file is edited in place in the application's resource config folder, so every
            // caller must restore the returned old value.
            string file = Path.Combine(WELRITEC.BaseLibrary.Application.GetApplicationResConfigPath(), "ServicesConfig.config");
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            // The key must match an existing add element under settings; otherwise node is null
            // and GetAttribute throws before anything is saved.
            XmlElement node = (XmlElement)doc.SelectSingleNode("/settings/add[@key='" + key + "']");
            string old = node.GetAttribute("value");
            node.SetAttribute("value", value);
            doc.Save(file);
            return old;
        }

        /// <summary>Waits until Regsvr32 (started and not awaited) has registered the class; its InprocServer32 key.</summary>
        private static RegistryKey WaitForClass(string clsid)
        {
            // Polls up to 200 times, 100 ms apart, so for at most about 20 s. If the class key
            // never appears, OpenSubKey returns null.
            for (int i = 0; i < 200 && Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid) == null; i++)
                Thread.Sleep(100);
            return Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid + @"\InprocServer32");
        }

        [Fact]
        public void NetworkCheckConnectsToTheSelectedServiceUrl()
        {
            // Port 0 lets the system pick a free port. The chosen port is read back from
            // LocalEndpoint to build the URL.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string old = SetService("SelectedServiceUrl", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
            try
            {
                string message;
                // The order of the three checks matters: listening succeeds, stopped fails with a
                // connection error, and an empty URL fails with a separate message.
                Assert.True(Checks.CheckIsNetWorking(out message));
                Assert.Equal("连接服务器成功", message);
                listener.Stop();
                Assert.False(Checks.CheckIsNetWorking(out message));
                Assert.Equal("检测客户端联网状态中发生异常", message);
                SetService("SelectedServiceUrl", "");
                Assert.False(Checks.CheckIsNetWorking(out message));
                Assert.Equal("服务器地址为空", message);
            }
            finally
            {
                // Stops the listener again in case an assertion failed while it was still running.
                listener.Stop();
                SetService("SelectedServiceUrl", old);
            }
        }

        [Fact]
        public void RpcCheckStartsAStoppedServiceAndAsksForReinstallWhenItIsMissing()
        {
            try
            {
                // Passing false makes the delete a no-op when the key is already absent.
                Registry.LocalMachine.DeleteSubKeyTree(RpcKey, false);
                string message;
                Assert.False(Checks.CheckAndSetRPCService(out message));
                Assert.Equal("需要重新安装RPC服务", message);

                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RpcKey))
                {
                    key.SetValue("DisplayName", "Remote Procedure Call (RPC)");
                    // Status is written as a DWORD 1.
                    key.SetValue("Status", 1);
                }
                // The same key gives a "restarted" message and then a "normal" message, so the
                // first call must have changed the service state the second call reads.
                Assert.True(Checks.CheckAndSetRPCService(out message));
                Assert.Equal("重启RPC服务成功", message);
                Assert.True(Checks.CheckAndSetRPCService(out message));
                Assert.Equal("RPC服务状态正常", message);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(RpcKey, false);
            }
        }

        [Fact]
        public void ControlCheckRegistersAMissingControlWithRegsvr32()
        {
            // A placeholder control of a new class (a control file here holds its class id).
            string clsid = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ocx");
            // The placeholder file holds only the class id as text.
            File.WriteAllText(file, clsid);
            string dir = Environment.CurrentDirectory;
            try
            {
                // The program runs from its own folder, where Regsvr32.exe lies.
                Environment.CurrentDirectory = Application.StartupPath;
                string message;
                Assert.True(Checks.CheckRegistredOcx(clsid, file, out message));
                Assert.Equal("控件注册成功", message);
                // Registration runs asynchronously, so the test waits for the class key. The
                // InprocServer32 default value must be the full path of the control file.
                Assert.Equal(file, WaitForClass(clsid).GetValue(""));
                // The second call finds the class and reports it as already registered instead of
                // registering again.
                Assert.True(Checks.CheckRegistredOcx(clsid, file, out message));
                Assert.Equal("控件已经注册", message);
            }
            finally
            {
                Environment.CurrentDirectory = dir;
                // Removes the class key and file even when an assertion failed.
                Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + clsid, false);
                File.Delete(file);
            }
        }

        [Fact]
        public void ConversionCheckTurnsTheShippedTestDocumentIntoPdf()
        {
            string config = WELRITEC.BaseLibrary.Application.GetApplicationResConfigPath();
            string target = Path.Combine(config, "test.pdf");
            // The target is deleted first so that its existence afterwards proves this run created
            // it.
            File.Delete(target);
            IHtmlToPdf tool = FrmMainNew.GetHtmlToPdfInterface();
            string message;
            Assert.True(tool.ToPdf(Path.Combine(config, "test.doc"), out message, target), message);
            Assert.Equal("转换PDF成功", message);
            // Checks the first four bytes for the standard PDF file header.
            Assert.Equal("%PDF", Encoding.ASCII.GetString(File.ReadAllBytes(target), 0, 4));
            // A missing source document returns false, and the message starts with the
            // conversion-failure text.
            Assert.False(tool.ToPdf(Path.Combine(config, "missing.doc"), out message, target));
            Assert.StartsWith("转换PDF失败", message);
        }

        [Fact]
        public void FipsAndIeEmulationAreFixedAndOfficeVersionsLookedUp()
        {
            const string fips = @"SYSTEM\CurrentControlSet\Control\Lsa\FipsAlgorithmPolicy";
            const string ie = @"SOFTWARE\Microsoft\Internet Explorer";
            const string emulation = ie + @"\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
            try
            {
                // CheckFIPS reports true and sets Enabled back to 0.
                Registry.LocalMachine.CreateSubKey(fips).SetValue("Enabled", 1);
                Assert.True(Checks.CheckFIPS());
                Assert.Equal(0, Registry.LocalMachine.OpenSubKey(fips).GetValue("Enabled"));

                Registry.LocalMachine.CreateSubKey(ie).SetValue("svcVersion", "11.0.9600.18860");
                // With only svcVersion present and no FEATURE_BROWSER_EMULATION keys, the IE check
                // returns false.
                Assert.False(Checks.CheckIECompatiable());
                Registry.LocalMachine.CreateSubKey(emulation).Close();
                Registry.CurrentUser.CreateSubKey(emulation).Close();
                // Once the emulation keys exist in both hives, the check writes 10001 for
                // WELRITEC.Main.exe under LocalMachine and for WebEditor.exe under CurrentUser.
                Assert.True(Checks.CheckIECompatiable());
                Assert.Equal(10001, Registry.LocalMachine.OpenSubKey(emulation).GetValue("WELRITEC.Main.exe"));
                Assert.Equal(10001, Registry.CurrentUser.OpenSubKey(emulation).GetValue("WebEditor.exe"));
            }
            finally
            {
                // Deleting the Internet Explorer trees also removes the emulation keys created
                // below them.
                Registry.LocalMachine.DeleteSubKeyTree(fips, false);
                Registry.LocalMachine.DeleteSubKeyTree(ie, false);
                Registry.CurrentUser.DeleteSubKeyTree(ie, false);
            }

            // The office application here is the Word stand-in (16.0); no WPS is installed.
            string message;
            // The installed Word version is mapped to a product-name string returned through
            // message.
            Assert.True(Checks.GetInstalledWordVersionName(out message));
            Assert.Equal("Microsoft Office 2016", message);
            // With no WPS install, the check returns false and gives a message saying so.
            Assert.False(Checks.GetInstalledWpsVersionName(out message));
            Assert.Equal("没有安装wps", message);

            // The PDF add-in installer of the program folder (a script here, succeeding after a
            // second) is awaited.
            string dir = Path.Combine(Application.StartupPath, "Data"), installer = Path.Combine(dir, "PDFAddin", "SaveAsPDFandXPS.exe");
            // Creates Data/PDFAddin under the startup folder. A shell script with a shebang is
            // made executable so that it can run as the installer.
            Directory.CreateDirectory(Path.GetDirectoryName(installer));
            File.WriteAllText(installer, "#!/bin/sh\nsleep 1\n");
            Process.Start("chmod", "+x \"" + installer + "\"").WaitForExit();
            try
            {
                // The check must wait for the installer's one-second run and return true only
                // after it has finished.
                Assert.True(Checks.CheckAndInstallPDFAddin());
            }
            finally
            {
                // Removes the whole Data folder, including the fake installer.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void WindowRunsEveryCheckByItselfAndAgainOnDetect()
        {
            // The selected CA and PDF types are known ones whose plug-ins are not installed.
            CATypeInfo ca = new CATypeInfo { Id = "env-test-ca", Name = "测试CA", AssemblyFile = "none.dll", ClassName = "None" };
            // The CA and PDF types point at assembly "none.dll" with class None. The window's
            // messages then show their display names followed by a not-installed suffix.
            PDFTypeInfo pdf = new PDFTypeInfo { Id = "env-test-pdf", Name = "测试签章", AssemblyFile = "none.dll", ClassName = "None" };
            CAConfig.CAConfigManager().CATypeList.Add(ca);
            // Called only for its side effect, before the private static _pdfTypeList is read by
            // reflection and appended to. The list must be non-null at that point.
            PdfHelper.GetPDFTypeInfo(pdf.Id);
            List<PDFTypeInfo> pdfList = (List<PDFTypeInfo>)typeof(PdfHelper).GetField("_pdfTypeList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            pdfList.Add(pdf);
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Saves the three old config values so the finally block can write them back.
            string oldUrl = SetService("SelectedServiceUrl", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
            string oldCa = SetService("SelectedCAId", ca.Id);
            string oldPdf = SetService("SelectedPDFId", pdf.Id);
            string dir = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Application.StartupPath;
            // Removing the RPC key and both control class ids makes the window report an RPC
            // reinstall and two fresh registrations.
            Registry.LocalMachine.DeleteSubKeyTree(RpcKey, false);
            string[] controls = { Consts.CLSID_DSOFRAMER, Consts.CLSID_DSOFILE };
            Array.ForEach(controls, c => Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + c, false));
            try
            {
                using (Dialogs dialogs = new Dialogs())
                using (FrmMainNew form = new FrmMainNew())
                {
                    Func<string, object> field = name => typeof(FrmMainNew).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    Func<string, string> text = name => ((System.Windows.Forms.Control)field(name)).Text;
                    Button detect = (Button)field("btnImmediateDetection");
                    form.Show();
                    // The detection run ends when the button text returns to "检测". The loop pumps
                    // messages with DoEvents for up to 120 s so the form can keep updating.
                    DateTime end = DateTime.Now.AddSeconds(120);
                    while (detect.Text != "检测" && DateTime.Now < end)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }

                    // A complete run leaves the progress bar at 100.
                    Assert.Equal(100, ((ProgressBar)field("progressBar1")).Value);
                    Assert.Equal("连接服务器成功", text("lblNetWorkMessage"));
                    Assert.Equal("需要重新安装RPC服务", text("lblRPCMessage"));
                    Assert.Equal("控件注册成功", text("lblDSOFramerMessage"));
                    Assert.Equal("控件注册成功", text("lblDSOFileMessage"));
                    // Regsvr32 has registered both before "检测" checks them again and the test removes them.
                    Assert.All(controls, c => Assert.NotNull(WaitForClass(c)));
                    Assert.Equal("测试CA检测", text("lblTianWeiCAResult"));
                    Assert.Equal("测试CA未安装", text("lblTianWeiCAMessage"));
                    Assert.Equal("测试签章检测", text("lblJinGeResult"));
                    Assert.Equal("测试签章未安装", text("lblJinGeMessage"));
                    Assert.Equal("转换PDF成功", text("lblHtmlToWordMessage"));
                    // Loading the unresolvable CA plug-in shows this initialization message.
                    Assert.Contains("Initialization CA failed, caTypeId not found!", dialogs.Messages);

                    // "检测" runs every check again; the server is gone now.
                    listener.Stop();
                    // The assertions right after PerformClick require the button-triggered run to
                    // finish before the click returns.
                    detect.PerformClick();
                    Assert.Equal("检测", detect.Text);
                    Assert.Equal("检测客户端联网状态中发生异常", text("lblNetWorkMessage"));

                    // "下载驱动" hands the download URL to xdg-open (a recording one here).
                    string bin = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName, got = bin + "/url";
                    // The script writes its first argument to a .tmp file and renames it, so the
                    // polling loop never reads a half-written file.
                    File.WriteAllText(bin + "/xdg-open", "#!/bin/sh\necho \"$1\" > " + got + ".tmp && mv " + got + ".tmp " + got + "\n");
                    Process.Start("chmod", "+x " + bin + "/xdg-open").WaitForExit();
                    string path = Environment.GetEnvironmentVariable("PATH");
                    // The script's folder goes first on PATH only while the handler starts the
                    // process; the original PATH is restored right after.
                    Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
                    typeof(FrmMainNew).GetMethod("btnJinGeDriverDown_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    Environment.SetEnvironmentVariable("PATH", path);
                    // Waits up to 100 × 50 ms, 5 s in all, for the recorded URL.
                    for (int i = 0; i < 100 && !File.Exists(got); i++)
                        Thread.Sleep(50);
                    // echo adds a newline, so the expected text is the download URL plus "\n".
                    Assert.Equal(WELRITEC.BaseLibrary.SettingConfig.SystemConfigManager().GetSoftDownloadsUrl() + "\n", File.ReadAllText(got));
                    Directory.Delete(bin, true);

                    // Dragging goes through the user32 stand-in; the close button closes the window.
                    typeof(FrmMainNew).GetMethod("panel1_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
                    typeof(FrmMainNew).GetMethod("picClose_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    // The close handler must dispose the form, not just hide it.
                    Assert.True(form.IsDisposed);
                }

                // Selected ids with no type info: both checks say so, and each test button opens
                // the test form with that id empty (it names the missing type).
                SetService("SelectedCAId", "env-test-none");
                SetService("SelectedPDFId", "env-test-none");
                using (Dialogs dialogs = new Dialogs())
                using (FrmMainNew form = new FrmMainNew())
                {
                    Func<string, object> field = name => typeof(FrmMainNew).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    form.Show();
                    for (DateTime end = DateTime.Now.AddSeconds(120); ((Button)field("btnImmediateDetection")).Text != "检测" && DateTime.Now < end; Thread.Sleep(20))
                        Application.DoEvents();
                    // With no type info, each message is the bare not-installed text, with no name
                    // in front of it.
                    Assert.Equal("未安装", ((System.Windows.Forms.Control)field("lblTianWeiCAMessage")).Text);
                    Assert.Equal("未安装", ((System.Windows.Forms.Control)field("lblJinGeMessage")).Text);
                    foreach (string button in new[] { "btnTestCA_Click", "btnTestSIgnature_Click" })
                        typeof(FrmMainNew).GetMethod(button, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    // Each message ends right after its colon, because the test form received an
                    // empty id.
                    Assert.Contains("未找到CA类型：", dialogs.Messages);
                    Assert.Contains("签章组件初始化失败：", dialogs.Messages);
                }
            }
            finally
            {
                // Restores the directory, listener, config values, class ids and both type lists,
                // even after a failed assertion.
                Environment.CurrentDirectory = dir;
                listener.Stop();
                SetService("SelectedServiceUrl", oldUrl);
                SetService("SelectedCAId", oldCa);
                SetService("SelectedPDFId", oldPdf);
                Array.ForEach(controls, c => Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + c, false));
                CAConfig.CAConfigManager().CATypeList.Remove(ca);
                pdfList.Remove(pdf);
            }
        }
    }
}
