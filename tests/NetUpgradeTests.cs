/*
 * Tests the NetUpgrade updater: comparing version strings, asking a local Server for a newer
 * version, downloading and installing a package, moving and backing up directory trees, and
 * finding a process by name. ApplicationUpdateManager reads and writes the current directory and
 * keeps its results in static members. For that reason the constructor makes a fresh temp folder
 * the current directory, and Dispose restores the old directory, clears IsBackUpHistoryVersion and
 * deletes the folder. Inputs are XML files written here: version.client in the program folder,
 * plus one update tree per version that ServerFixture's Server serves from UpdateFolder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Comm.Library.FileTransfer;
using NetUpgrade;
using ServerStandIn;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// NetUpgrade: version rules, the check against the server stand-in, download and install,
    /// MoveDirectory and the process lookup. Each test runs in a program folder of its own: the current
    /// directory, which the updater reads version.client from and installs into.
    /// </summary>
    public class NetUpgradeTests : IDisposable
    {
        /// <summary>
        /// This is captured when the field is initialised, before the constructor changes the
        /// current directory.
        /// </summary>
        private readonly string _oldDirectory = Environment.CurrentDirectory;
        private readonly string _folder;

        public NetUpgradeTests()
        {
            string folder = Path.Combine(Path.GetTempPath(), "NetUpgradeTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            // _folder holds the path in the form Environment reports it after the change.
            _folder = Environment.CurrentDirectory;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldDirectory;
            // The MoveDirectory test sets this static flag, so it is reset here to keep it from
            // carrying into other tests.
            ApplicationUpdateManager.IsBackUpHistoryVersion = false;
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The rows cover several rules. SP numbers are compared within one V number, and "sp"
        /// matches regardless of case. A higher V number wins over a higher SP, and equal versions
        /// are not newer. A bare number on either side is compared against a V..SP form. Dotted
        /// versions are compared part by part as numbers: 1.10.1 is newer than 1.2.84 because 10
        /// &gt; 2, even though "1.10" sorts before "1.2" as text.
        /// </summary>
        [Theory]
        [InlineData("V40SP88", "V40SP89", true)]
        [InlineData("V40sp89", "V40sp88", false)]
        [InlineData("V41SP2", "V40SP88", false)]
        [InlineData("V41", "V41", false)]
        [InlineData("84", "V40SP88", true)]
        [InlineData("V40SP88", "85", false)]
        [InlineData("1.2.84", "1.10.1", true)]
        public void IsServerVersionNewer_FollowsTheVersionRules(string client, string server, bool newer)
        {
            Assert.Equal(newer, ApplicationUpdateManager.IsServerVersionNewer(client, server));
        }

        [Fact]
        public void CheckUpdate_AgainstServer_NewerSameAndServerError()
        {
            using (ServerFixture server = new ServerFixture())
            {
                // The server offers V40SP89 while the client reports V40SP88. The tree's
                // UpdateFiles.config sets IsForceUpdate to 1.
                server.Server.UpdateFolder = WriteTree("V40SP89", server.Server.Url, null);
                WriteVersionClient(_folder, "V40SP88", server.Server.Url, false);
                string isForceUpdate = null;
                // A newer version makes the check return true. It also fills the static
                // UpdateUrlVersion, ReleaseIntro and updateUrl, and isForceUpdate comes back as
                // the string "1".
                Assert.True(ApplicationUpdateManager.CheckUpdateFromRENTENO(ref isForceUpdate));
                Assert.Equal("1", isForceUpdate);
                Assert.Equal("V40SP89", ApplicationUpdateManager.UpdateUrlVersion);
                Assert.Equal("修复已知问题", ApplicationUpdateManager.ReleaseIntro);
                Assert.Equal(server.Server.Url + "getToolUpdatePackage", ApplicationUpdateManager.updateUrl);
                // SetUpdateMode writes the current mode into UpdateMode.config in the current
                // directory. The assertion matches the exact element name that file uses.
                Assert.True(ApplicationUpdateManager.SetUpdateMode(ApplicationUpdateManager.AppUpdateMode));
                Assert.Contains("<CurretnUpdateMode>1</CurretnUpdateMode>", File.ReadAllText("UpdateMode.config"));

                // same version, asked from the tool platform's URL
                WriteVersionClient(_folder, "V40SP89", server.Server.Url, true);
                // With the version unchanged, the check returns false and AppUpdateMode drops back
                // to None.
                Assert.False(ApplicationUpdateManager.CheckUpdateFromRENTENO(ref isForceUpdate));
                Assert.Equal(UpdateMode.None, ApplicationUpdateManager.AppUpdateMode);

                // Pointing UpdateFolder at a folder that does not exist makes the server report no
                // package. The version lookup then returns null with the server's text in lInfo,
                // and the check returns false.
                server.Server.UpdateFolder = Path.Combine(_folder, "none");
                string lInfo = null;
                Assert.Null(ApplicationUpdateManager.GetTBGJVersionFromRENTENO(ref lInfo));
                Assert.Equal("没有更新包", lInfo);
                Assert.False(ApplicationUpdateManager.CheckUpdateFromRENTENO(ref isForceUpdate));
            }
        }

        [Fact]
        public void DownloadAndInstall_PutsThePackageIntoTheProgramFolder()
        {
            // These are 200000 random bytes from a fixed seed, so the package content is the same
            // on every run.
            byte[] data = new byte[200000];
            new Random(1).NextBytes(data);
            string url;
            using (ServerFixture server = new ServerFixture())
            {
                server.Server.UpdateFolder = WriteTree("V41", server.Server.Url, data);
                WriteVersionClient(_folder, "V40SP88", server.Server.Url, false);
                // This file is not part of the package, so the install must leave it alone.
                File.WriteAllText("keep.txt", "keep");
                string isForceUpdate = null;
                Assert.True(ApplicationUpdateManager.CheckUpdateFromRENTENO(ref isForceUpdate));
                url = ApplicationUpdateManager.updateUrl;
                // The server is restarted between the version check and the download.
                server.Server.Stop();
                // The new Server uses the same port and update folder, so the updateUrl taken from
                // the check is still valid.
                Server restarted = new Server(server.Server.Port) { UpdateFolder = server.Server.UpdateFolder };
                restarted.Start();

                string package = Path.Combine(_folder, "V41.zip");
                IDownloadFile download = ApplicationUpdateManager.GetDownloadBiddingFileInf(url, package);
                download.Start();
                // WaitForComplete returns true only when the transfer succeeded.
                Assert.True(download.WaitForComplete());
                // The install puts the package tree into the current directory. Afterwards
                // sub/data.bin must match the random data byte for byte, keep.txt must survive,
                // and the V41.version tree must be gone.
                Assert.True(InstallHelper.InstallGXTBGJ(package));

                Assert.Equal(data, File.ReadAllBytes(Path.Combine("sub", "data.bin")));
                Assert.Equal("keep", File.ReadAllText("keep.txt"));
                Assert.False(Directory.Exists("V41.version"));
                // The installed version.client now reports V41, so a second check finds nothing
                // newer.
                Assert.False(ApplicationUpdateManager.CheckUpdateFromRENTENO(ref isForceUpdate));
                restarted.Stop();
            }

            // the server is gone: the download fails after its retries and leaves no file
            IDownloadFile failed = FileTransferFactory.GetDownloadFileIntf(Path.Combine(_folder, "x.zip"), url, 2, 1);
            failed.Start();
            Assert.False(failed.WaitForComplete());
            Assert.False(File.Exists("x.zip"));
            // Installing a package that was never written returns false instead of throwing.
            Assert.False(InstallHelper.InstallGXTBGJ(Path.Combine(_folder, "x.zip")));
        }

        [Fact]
        public void MoveDirectory_MovesTheTree_OrCopiesTheProgramIntoItsBackup()
        {
            Write("tree/a.txt", "new");
            Write("tree/sub/b.txt", "b");
            Write("a.txt", "old");
            // Files from tree overwrite same-named files in the target, subfolders are merged, and
            // the source tree is deleted.
            ApplicationUpdateManager.MoveDirectory(Path.Combine(_folder, "tree"), _folder);
            Assert.Equal("new", File.ReadAllText("a.txt"));
            Assert.Equal("b", File.ReadAllText(Path.Combine("sub", "b.txt")));
            Assert.False(Directory.Exists("tree"));

            // backup of the program folder into the folder of its version (UpdateFiles.config),
            // leaving out that folder and the downloaded .version trees
            Write("UpdateFiles.config", "<Update><Version>V40</Version></Update>");
            Write("V41.version/c.txt", "c");
            Write("V40/old.txt", "old");
            ApplicationUpdateManager.IsBackUpHistoryVersion = true;
            // The third argument true makes this a copy: a.txt must still exist at the source
            // afterwards.
            ApplicationUpdateManager.MoveDirectory(_folder, Path.Combine(_folder, "V40"), true);
            Assert.Equal("new", File.ReadAllText(Path.Combine("V40", "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine("V40", "sub", "b.txt")));
            Assert.False(Directory.Exists(Path.Combine("V40", "V41.version")));
            // Leaving the target folder out of the copy avoids copying V40 into itself.
            Assert.False(Directory.Exists(Path.Combine("V40", "V40")));
            Assert.True(File.Exists("a.txt"));

            // a file that cannot be moved (a folder of its name is in the way) stays in the tree
            Write("tree/c.txt", "c");
            // A directory named c.txt occupies the target path. The file cannot be moved, so
            // MoveDirectory throws an IOException and the source file stays in tree.
            Directory.CreateDirectory("c.txt");
            Assert.ThrowsAny<IOException>(() => ApplicationUpdateManager.MoveDirectory(Path.Combine(_folder, "tree"), _folder));
            Assert.Equal("c", File.ReadAllText(Path.Combine("tree", "c.txt")));
        }

        [Fact]
        public void GetPidByProcessName_FindsARunningProgram()
        {
            // a program run as "mono NetUpgrade.exe" (it stays open on its message: no version.client here)
            Process program = Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NetUpgrade.exe"))
            {
                WorkingDirectory = _folder,
                UseShellExecute = false
            });
            try
            {
                int pid = 0;
                // Polls up to 50 times, 100 ms apart (about 5 seconds), until the started program
                // is found. GetPidByProcessName returns 0 while no process matches.
                for (int i = 0; i < 50 && pid == 0; i++, Thread.Sleep(100))
                    pid = ApplicationUpdateManager.GetPidByProcessName("NetUpgrade");
                Assert.NotEqual(0, pid);
                // An unknown name gives 0 rather than an exception.
                Assert.Equal(0, ApplicationUpdateManager.GetPidByProcessName("NoSuchProgram"));
            }
            finally
            {
                // The program is killed in finally because it does not exit by itself here.
                // WaitForExit makes sure it has ended before Dispose deletes the folder it runs
                // in.
                program.Kill();
                program.WaitForExit();
            }
        }

        /// <summary>
        /// An update tree of a version: UpdateFiles.config, version.client and sub/data.bin when data is given.
        /// </summary>
        private string WriteTree(string version, string url, byte[] data)
        {
            // Each tree lives in the program folder under "tree" plus the version, for example
            // treeV41. The server serves it once UpdateFolder points there.
            string tree = Path.Combine(_folder, "tree" + version);
            Write(Path.Combine(tree, "UpdateFiles.config"), "<Update><Version>" + version
                + "</Version><DescribeText>修复已知问题</DescribeText><IsForceUpdate>1</IsForceUpdate></Update>");
            // The tree's version.client carries the new version, which is what the program folder
            // holds after an install.
            WriteVersionClient(tree, version, url, false);
            if (data != null)
            {
                Directory.CreateDirectory(Path.Combine(tree, "sub"));
                File.WriteAllBytes(Path.Combine(tree, "sub", "data.bin"), data);
            }
            return tree;
        }

        private static void WriteVersionClient(string folder, string local, string url, bool fromToolService)
        {
            Write(Path.Combine(folder, "version.client"), string.Format("<Version><Local>{0}</Local><UpdateUrl>{1}</UpdateUrl>"
                + "<ToolServiceUpdateUrl>{2}</ToolServiceUpdateUrl><IsCheckVersionFromToolService>{3}</IsCheckVersionFromToolService>"
                + "<ServiceId></ServiceId><Application><Name>App</Name><ProcessName>App</ProcessName></Application></Version>",
                local, fromToolService ? "http://127.0.0.1:1/" : url, url, fromToolService ? "true" : "false"));
        }

        private static void Write(string path, string text)
        {
            // Creates the parent folder first. GetFullPath resolves relative paths such as
            // tree/sub/b.txt against the current directory.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, text);
        }
    }
}
