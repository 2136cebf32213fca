using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Updater;
using Xunit;

namespace LORVETRO.Tests
{
    /// <summary>
    /// Runs the Updater's own classes in an AppDomain whose base folder is a fresh program folder,
    /// as Updater.exe would see it, and follows MainWindow's steps through them.
    /// </summary>
    public class UpdaterFolder : MarshalByRefObject
    {
        /// <summary>
        /// Because the class derives from MarshalByRefObject, its calls run in the updater domain,
        /// so this is the program folder, whose trailing separator the string concatenations below
        /// depend on.
        /// </summary>
        public string Folder { get { return AppDomain.CurrentDomain.BaseDirectory; } }

        // MainWindow.CheckUpdate: the URL from NetConfig.xml, then the latest version.
        public string[] LatestVersion(string programType, long storeId)
        {
            Updater.Version version = null;
            string url = ConfigHelper.GetXmlConfig("NetConfig.xml", "AppmUrl") + "phar!getClientVersion.ft";
            int code = new APPMWebService().GetLatestVersion(url, programType, storeId, ref version);
            // With no version it returns only the code, and otherwise the code, version and file
            // URL, all as strings that cross the domain boundary.
            return version == null ? new[] { code.ToString() } : new[] { code.ToString(), version.version, version.fileUrl };
        }

        public bool Download(string url)
        {
            // The Update folder must exist before the file is written into it.
            Directory.CreateDirectory(Folder + "Update");
            return new HttpDownload().DownloadFile(url, Folder + "Update\\" + Path.GetFileName(url));
        }

        // MainWindow.DoUpdate after the download: back up, unpack, roll back on failure, save the version.
        public bool Install(string package, string version)
        {
            FileOperator files = new FileOperator();
            // Backup comes first, so a failed backup leaves the program folder untouched.
            if (!files.BackUpFile()) return false;
            if (!files.UnZipFile(package, Folder))
            {
                // A failed unpack restores the backup and returns before the version is saved, so
                // CurrentVersion keeps its old value.
                files.RollBackFile();
                return false;
            }
            // The version is recorded only after a successful unpack.
            ConfigHelper.SetXmlConfig("UpdateConfig.xml", "CurrentVersion", version);
            return true;
        }
    }

    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// This is the test's own build output, which holds the Updater assemblies and config files
        /// to copy.
        /// </summary>
        private static readonly string output = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string program;
        private readonly AppDomain domain;
        private readonly UpdaterFolder updater;

        public UpdaterTests()
        {
            program = Path.Combine(work, "program") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(program);
            // The copied XML files include UpdateConfig.xml, which the rollback test expects to
            // start at 1.0.0.0.
            foreach (string file in Directory.GetFiles(output, "*.dll").Concat(Directory.GetFiles(output, "*.xml")).Concat(new[] { Path.Combine(output, "Updater.exe") }))
                File.Copy(file, program + Path.GetFileName(file));
            File.WriteAllText(program + "Kiosk.exe", "kiosk 1");
            // ApplicationBase set to the program folder makes that folder the BaseDirectory seen
            // by UpdaterFolder.
            domain = AppDomain.CreateDomain("updater", null, new AppDomainSetup { ApplicationBase = program });
            // The call returns a proxy, and every method called on it runs inside the new domain.
            updater = (UpdaterFolder)domain.CreateInstanceAndUnwrap(typeof(UpdaterFolder).Assembly.FullName, typeof(UpdaterFolder).FullName);
        }

        public void Dispose()
        {
            // The domain is unloaded first so that it no longer holds the copied assemblies when
            // the folder is deleted.
            AppDomain.Unload(domain);
            Directory.Delete(work, true);
        }

        /// <summary>
        /// Takes name and text pairs, so an odd count throws when the last name has no text.
        /// </summary>
        private static byte[] Zip(params string[] namesAndTexts)
        {
            MemoryStream bytes = new MemoryStream();
            // Disposing the zip stream writes the archive's central directory, and ToArray still
            // works on the closed MemoryStream.
            using (ZipOutputStream zip = new ZipOutputStream(bytes))
                for (int i = 0; i < namesAndTexts.Length; i += 2)
                {
                    zip.PutNextEntry(new ZipEntry(namesAndTexts[i]));
                    byte[] text = Encoding.UTF8.GetBytes(namesAndTexts[i + 1]);
                    zip.Write(text, 0, text.Length);
                }
            return bytes.ToArray();
        }

        private AppmServerProcess Serve(string clientVersions, string packageName, byte[] package)
        {
            // clientVersions is pasted into a JSON array, so an empty string gives an empty list.
            File.WriteAllText(Path.Combine(work, "data.json"), "{ \"clientVersions\": [" + clientVersions + "] }");
            File.WriteAllBytes(Path.Combine(work, packageName), package);
            AppmServerProcess server = new AppmServerProcess(Path.Combine(work, "data.json"));
            // Each call rewrites NetConfig.xml, so the latest server started is the one the
            // updater contacts.
            File.WriteAllText(program + "NetConfig.xml", "<NetConfig><AppmUrl>" + server.Url + "</AppmUrl></NetConfig>");
            return server;
        }

        [Fact]
        public void ChecksUpdatesAndSavesTheNewVersion()
        {
            // The package replaces Kiosk.exe and adds a file in a new subfolder.
            byte[] package = Zip("Kiosk.exe", "kiosk 2", "data/readme.txt", "new");
            using (AppmServerProcess server = Serve("{ \"type\": 1, \"version\": \"1.0.0.2\", \"file\": \"k2.zip\" }", "k2.zip", package))
            {
                string[] latest = updater.LatestVersion("1", 0);
                // Code 0 means success, and the file URL is built from the server URL plus files/
                // and the entry's file name.
                Assert.Equal(new[] { "0", "1.0.0.2", server.Url + "files/k2.zip" }, latest);
                Assert.True(updater.Download(latest[2]));
                Assert.True(updater.Install(program + "Update\\k2.zip", latest[1]));
            }
            Assert.Equal("kiosk 2", File.ReadAllText(program + "Kiosk.exe"));
            Assert.Equal("new", File.ReadAllText(program + "data/readme.txt"));
            Assert.Equal("kiosk 1", File.ReadAllText(program + "Backup/Kiosk.exe"));
            Assert.Contains("<CurrentVersion>1.0.0.2</CurrentVersion>", File.ReadAllText(program + "UpdateConfig.xml"));
            // Updater.exe is not backed up, and neither are any zip files.
            Assert.False(File.Exists(program + "Backup/Updater.exe"));
            Assert.Empty(Directory.GetFiles(program + "Backup", "*.zip", SearchOption.AllDirectories));
        }

        [Fact]
        public void VersionCheckPostsTypeAndStoreAndFailsWithTheServer()
        {
            // Two type 1 entries: a default and one for store 7, so the version depends on the
            // store id sent.
            string versions = "{ \"type\": 1, \"version\": \"1.0.0.3\", \"file\": \"k3.zip\" }, { \"type\": 1, \"storeId\": 7, \"version\": \"1.0.1.0\", \"file\": \"k7.zip\" }";
            using (AppmServerProcess server = Serve(versions, "k3.zip", new byte[1]))
            {
                Assert.Equal("1.0.0.3", updater.LatestVersion("1", 0)[1]);
                Assert.Equal("1.0.1.0", updater.LatestVersion("1", 7)[1]);
                // There is no type 2 entry, so only the code "0" comes back.
                Assert.Equal(new[] { "0" }, updater.LatestVersion("2", 0));
            }
            using (Serve("{ \"type\": 1, \"version\": \"broken\" }", "k3.zip", new byte[1]))
                Assert.Equal("调用获取升级版本信息接口失败", Assert.Throws<Exception>(() => updater.LatestVersion("1", 0)).Message);
            // Once the server is disposed, NetConfig.xml still names its URL and the call throws.
            Assert.Throws<Exception>(() => updater.LatestVersion("1", 0));
        }

        [Fact]
        public void DownloadResumesAPartialFileAndFailsOnAMissingOne()
        {
            byte[] package = Zip("Kiosk.exe", new string('k', 5000));
            using (AppmServerProcess server = Serve("", "k2.zip", package))
            {
                Directory.CreateDirectory(program + "Update");
                // Half of the package is already present, so the download must continue from that
                // length and end with the full file.
                File.WriteAllBytes(program + "Update/k2.zip", package.Take(package.Length / 2).ToArray());
                Assert.True(updater.Download(server.Url + "files/k2.zip"));
                Assert.Equal(package, File.ReadAllBytes(program + "Update/k2.zip"));
                // A missing file on the server makes Download return false.
                Assert.False(updater.Download(server.Url + "files/none.zip"));
            }
            // A server that ignores the range sends the whole file (HEAD, then GET): it is written anew.
            File.WriteAllBytes(program + "Update/k2.zip", package.Take(package.Length / 2).ToArray());
            // Binding to port 0 finds a free port, which is released and then reused for the
            // HttpListener.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            HttpListener whole = new HttpListener();
            whole.Prefixes.Add(url);
            whole.Start();
            Thread serve = new Thread(() =>
            {
                // Two requests are served: the HEAD that reads the length, then the GET.
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext context = whole.GetContext();
                    context.Response.ContentLength64 = package.Length;
                    // Content length is set on both requests, but only the GET gets a body.
                    if (context.Request.HttpMethod != "HEAD") context.Response.OutputStream.Write(package, 0, package.Length);
                    context.Response.Close();
                }
            });
            serve.Start();
            Assert.True(updater.Download(url + "k2.zip"));
            serve.Join();
            whole.Stop();
            // The whole response replaced the partial file instead of being appended to it.
            Assert.Equal(package, File.ReadAllBytes(program + "Update/k2.zip"));
        }

        [Fact]
        public void UnpackSkipsAnEntryThatEscapesTheFolder()
        {
            // The first entry points one level above the program folder, into the work folder.
            File.WriteAllBytes(work + "/k2.zip", Zip("../escaped.txt", "x", "Kiosk.exe", "kiosk 2"));
            Assert.True(updater.Install(work + "/k2.zip", "1.0.0.2"));
            Assert.Equal("kiosk 2", File.ReadAllText(program + "Kiosk.exe"));
            Assert.False(File.Exists(work + "/escaped.txt"));
        }

        [Fact]
        public void CorruptPackageRollsBackAndKeepsTheVersion()
        {
            Random random = new Random(1);
            // Random is seeded with 1, so the 20000-character entry is the same on every run and
            // cutting the package in half lands inside its data.
            byte[] package = Zip("Kiosk.exe", "kiosk 2", "big.bin", new string(Enumerable.Range(0, 20000).Select(i => (char)random.Next(32, 127)).ToArray()));
            File.WriteAllBytes(work + "/k2.zip", package.Take(package.Length / 2).ToArray());
            Assert.False(updater.Install(work + "/k2.zip", "1.0.0.2"));
            Assert.Equal("kiosk 1", File.ReadAllText(program + "Kiosk.exe"));
            // The rollback kept the version that was copied in.
            Assert.Contains("<CurrentVersion>1.0.0.0</CurrentVersion>", File.ReadAllText(program + "UpdateConfig.xml"));
        }

        [Fact]
        public void BackupListNamesWhatIsBackedUp()
        {
            Directory.CreateDirectory(program + "data");
            File.WriteAllText(program + "data/readme.txt", "old");
            File.WriteAllText(program + "other.txt", "other");
            Directory.CreateDirectory(program + "conf");
            File.WriteAllText(program + "conf/app.xml", "app");
            // List lines name a file, a folder with a trailing backslash, and a nested file.
            File.WriteAllText(program + "backuplist.txt", "Kiosk.exe\r\ndata\\\r\nconf\\app.xml\r\n");
            File.WriteAllBytes(work + "/k2.zip", Zip("Kiosk.exe", "kiosk 2"));
            Assert.True(updater.Install(work + "/k2.zip", "1.0.0.2"));
            Assert.Equal("kiosk 1", File.ReadAllText(program + "Backup/Kiosk.exe"));
            Assert.Equal("old", File.ReadAllText(program + "Backup/data/readme.txt"));
            Assert.Equal("app", File.ReadAllText(program + "Backup/conf/app.xml"));
            // other.txt is not named in the list, so it is left out of Backup.
            Assert.False(File.Exists(program + "Backup/other.txt"));
        }
    }
}
