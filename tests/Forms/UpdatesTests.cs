/*
 * Drives the application update check against a local HTTP server that serves an update config XML
 * and an installer. Each test runs under a branding whose product name is "Update Test". The
 * constructor loads that branding and records the application data folder; Dispose deletes the
 * folder and resets the branding, so downloaded installers and version files never carry over
 * between tests. Serve builds the config and points its installer address at the server. The tests
 * then compare the server's recorded requests to prove which files each call fetched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using BrireVel.Common;
using BrireVel.Common.Branding;
using Xunit;

namespace BrireVel.Tests.Forms
{
    public class UpdatesTests : IDisposable
    {
        /// <summary>
        /// Folder returned by Utils.GetApplicationDataFolder under the test branding; Dispose
        /// deletes it with everything in it.
        /// </summary>
        private readonly string _dataFolder;

        public UpdatesTests()
        {
            TestSupport.ResetBranding();
            BrandingManager.LoadBranding(TestSupport.BuildBrandingAddIn("Updates"), "Update Test");
            _dataFolder = Utils.GetApplicationDataFolder();
        }

        public void Dispose()
        {
            Directory.Delete(_dataFolder, true);
            TestSupport.ResetBranding();
        }

        /// <summary>
        /// The config name carries the major part of Application.ProductVersion, so the served path
        /// matches the one requested for the running version.
        /// </summary>
        private static readonly string ConfigPath = "/UpdateUpdateTest_v" + new Version(Application.ProductVersion).Major + ".xml";

        private static TestSupport.LocalServer Serve(string version, string action, string installerPath = "/Setup.exe")
        {
            string config = "<AutoUpdateConfigXML><AvailableVersion>" + version + "</AvailableVersion>" +
                "<AppFileURL>URL/Setup.exe</AppFileURL><UpdateAction>" + action + "</UpdateAction></AutoUpdateConfigXML>";
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            TestSupport.LocalServer server = new TestSupport.LocalServer(files);
            // The "URL/" placeholder becomes the server's base address, so AppFileURL names
            // BaseUrl + "Setup.exe". The config can only be built after the server exists, because
            // BaseUrl comes from it.
            files[ConfigPath] = Encoding.UTF8.GetBytes(config.Replace("URL/", server.BaseUrl));
            // When installerPath is changed, nothing is served at /Setup.exe, although the config
            // still names it.
            files[installerPath] = new byte[] { 1, 2, 3 };
            return server;
        }

        [Fact]
        public void GetApplicationDataFolder_IsTheProductsFolder()
        {
            // The folder is named after the branding's product name and exists as soon as it is
            // asked for.
            Assert.Equal("Update Test", Path.GetFileName(_dataFolder));
            Assert.True(Directory.Exists(_dataFolder));
        }

        [Fact]
        public void CheckApplicationUpdates_DownloadsANewerVersion()
        {
            using (TestSupport.LocalServer server = Serve("99.0.0.0", "Download"))
            {
                // Given only the base address, the check adds the config name itself, as the first
                // recorded request shows.
                List<string> dialogs = TestSupport.AnswerDialogs(() => UtilsForms.CheckApplicationUpdates(null, server.BaseUrl, true, false, false));

                // The first download is offered for installation at once.
                Assert.Equal(new[] { "Update Test" }, dialogs);
                Assert.Equal(new[] { ConfigPath, "/Setup.exe" }, server.Requests);
                // The installer is saved in the data folder as product name plus version plus
                // ".exe", here "Update Test99.0.0.0.exe". The version is written to
                // LastDownloadedVersion.txt.
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(_dataFolder, "Update Test99.0.0.0.exe")));
                Assert.Equal("99.0.0.0", File.ReadAllText(Path.Combine(_dataFolder, "LastDownloadedVersion.txt")));
            }
            // A download that fails offers nothing, though the same version was downloaded before.
            File.Delete(Path.Combine(_dataFolder, "Update Test99.0.0.0.exe"));
            // Same version as before, but the installer address now finds nothing.
            using (TestSupport.LocalServer server = Serve("99.0.0.0", "Download", "/Elsewhere.exe"))
            {
                Assert.Empty(TestSupport.AnswerDialogs(() => UtilsForms.CheckApplicationUpdates(null, server.BaseUrl, true, false, false)));
                Assert.Equal(new[] { ConfigPath, "/Setup.exe" }, server.Requests);
            }
        }

        [Fact]
        public void CheckApplicationUpdates_AsksAboutANewerVersionToPrompt()
        {
            using (TestSupport.LocalServer server = Serve("99.0.0.0", "Prompt"))
            {
                Assert.Equal(new[] { "Update Test" }, TestSupport.AnswerDialogs(() => UtilsForms.CheckApplicationUpdates(null, server.BaseUrl, true, false, false)));
                // With the Prompt action only the config is fetched; downloading waits for the
                // user's answer.
                Assert.Equal(new[] { ConfigPath }, server.Requests);
            }
        }

        [Fact]
        public void CheckApplicationUpdates_StaysSilentWhenUpToDate()
        {
            using (TestSupport.LocalServer server = Serve("0.0.0.0", "Prompt"))
            {
                Assert.Empty(TestSupport.AnswerDialogs(() => UtilsForms.CheckApplicationUpdates(null, server.BaseUrl + ConfigPath.Substring(1), true, false, false)));
                // With the third argument false, a config that cannot be fetched is reported in
                // exactly one dialog.
                Assert.Single(TestSupport.AnswerDialogs(() => UtilsForms.CheckApplicationUpdates(null, server.BaseUrl + "missing.xml", false, false, false)));
            }
        }

        [Fact]
        public void DownloadLatestVersion_HandsTheInstallersAddressToTheShell()
        {
            using (TestSupport.LocalServer server = Serve("99.0.0.0", "Prompt"))
            {
                List<string> dialogs = TestSupport.AnswerDialogs(() => UtilsForms.DownloadLatestVersion(server.BaseUrl, false));

                // Only the config is requested, because the installer address goes to the shell
                // rather than being downloaded here.
                Assert.Equal(new[] { ConfigPath }, server.Requests);
                // No program opens http addresses here, so the shell's failure is what the user is shown.
                Assert.Equal(new[] { "Update Test" }, dialogs);
            }
        }

        [Fact]
        public void DownloadFile_SavesTheResponseOrThrows()
        {
            using (TestSupport.LocalServer server = Serve("99.0.0.0", "Prompt"))
            {
                string path = Path.Combine(TestSupport.NewFolder(), "setup.exe");

                // A file that cannot be written releases the response too, so later downloads still run.
                for (int i = 0; i < 2; i++)
                    Assert.Throws<Exception>(() => UtilsForms.DownloadFile(server.BaseUrl + "Setup.exe", Path.Combine(path, "missing", "setup.exe")));
                // Three downloads to the same path each overwrite the file, and they run after the
                // two failures above.
                for (int i = 0; i < 3; i++)
                    UtilsForms.DownloadFile(server.BaseUrl + "Setup.exe", path);

                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path));
                // A missing address comes back as a plain Exception with the WebException as its
                // inner exception.
                Exception e = Assert.Throws<Exception>(() => UtilsForms.DownloadFile(server.BaseUrl + "missing", path));
                Assert.IsType<WebException>(e.InnerException);
            }
        }
    }
}
