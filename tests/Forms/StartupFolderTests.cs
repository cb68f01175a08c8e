/*
 * Runs helpers that find their files through Application.StartupPath: an SMS connector program,
 * localized help folders and modules carrying string resources. Each test creates what the helper
 * looks for, either compiling a small program or module there or making a culture folder, calls
 * the helper and deletes the files in a finally block. This keeps one test's files from being
 * found by another.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using BrireVel.Common;
using Xunit;

namespace BrireVel.Tests.Forms
{
    /// <summary>
    /// Jobs that look for files beside the program that runs them: the tests put those files in the
    /// test host's folder and remove them afterwards.
    /// </summary>
    public class StartupFolderTests
    {
        private static string InStartupFolder(string name)
        {
            return Path.Combine(Application.StartupPath, name);
        }

        [Fact]
        public void SendSMS_StartsTheConnectorWithTheMessage()
        {
            // The compiled connector writes its arguments, joined by "|", to a file so the test
            // can read back what SendSMS passed.
            string connector = InStartupFolder("BrireVel.Connector.Nokia.exe");
            string output = Path.Combine(TestSupport.NewFolder(), "sms.txt");
            TestSupport.Compile(connector, "class Connector { static void Main(string[] args) { System.IO.File.WriteAllText(@\"" + output + "\", string.Join(\"|\", args)); } }");
            try
            {
                UtilsForms.SendSMS("PHONE1", "+40123", "say \"hi\"");

                // The connector runs as its own process, so the test polls for up to 100 × 100 ms,
                // ten seconds, then waits once more so the write can finish before reading.
                for (int i = 0; i < 100 && !File.Exists(output); i++)
                    Thread.Sleep(100);
                Thread.Sleep(100);
                // The quotes inside the message arrive intact, so the message reached the
                // connector as a single argument.
                Assert.Equal("-sendsms|PHONE1|+40123|say \"hi\"", File.ReadAllText(output));
            }
            finally
            {
                File.Delete(connector);
            }
        }

        [Fact]
        public void GetChmHelpFile_FallsBackToEnglish()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            string french = InStartupFolder("fr-FR");
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
                // No fr-FR folder exists yet, so the en-US path is returned, though the test never
                // creates that folder.
                Assert.Equal(Application.StartupPath + "\\en-US\\help.chm", UtilsForms.GetChmHelpFile());

                Directory.CreateDirectory(french);
                File.WriteAllText(Path.Combine(french, "help.chm"), "");
                // Once fr-FR\help.chm exists, the UI culture's own folder is chosen.
                Assert.Equal(Application.StartupPath + "\\fr-FR\\help.chm", UtilsForms.GetChmHelpFile());
            }
            finally
            {
                // The UI culture is thread state later tests rely on, so it is restored even when
                // an assertion fails.
                Thread.CurrentThread.CurrentUICulture = culture;
                if (Directory.Exists(french))
                    Directory.Delete(french, true);
            }
        }

        [Fact]
        public void GetAllStringResources_ReadsTheStringResourcesOfTheProgramsAssemblies()
        {
            string resources = Path.Combine(TestSupport.NewFolder(), "brirevel.testmodule.Resources.StringResources.resources");
            using (ResourceWriter writer = new ResourceWriter(resources))
            {
                writer.AddResource("Greeting", "Hello from a module");
                // One string entry and one byte-array entry let the test check that only strings
                // are collected.
                writer.AddResource("Picture", new byte[] { 1 });
            }
            string module = InStartupFolder("BrireVel.TestModule.dll");
            TestSupport.Compile(module, "class Module { }", resources);
            try
            {
                Hashtable strings = UtilsForms.GetAllStringResources();

                Assert.Equal("Hello from a module", strings["Greeting"]);
                // Entries that are not strings, like the byte array, are left out of the table.
                Assert.False(strings.ContainsKey("Picture"));
            }
            finally
            {
                File.Delete(module);
            }
        }
    }
}
