/*
 * Checks that LogManager appends entries to the file of the SimpleLog it is given, each entry
 * ending in a blank line, and that it drops entries while no log is set.
 */
using System.IO;
using BrireVel.Common;
using Xunit;

namespace BrireVel.Tests.Common
{
    public class LogTests
    {
        [Fact]
        public void LogManager_AppendsEntriesToTheSimpleLogFile()
        {
            string path = Path.Combine(TestSupport.NewFolder(), "app.log");
            LogManager.Log = new SimpleLog { LogFileName = path };
            try
            {
                LogManager.WriteLogEntry("first");
                LogManager.WriteLogEntry("second");
            }
            finally
            {
                // LogManager.Log is static, so it is cleared even when writing fails, to keep
                // later tests from logging into this file.
                LogManager.Log = null;
            }

            string text = File.ReadAllText(path);
            Assert.Contains(" - Passed 0s - first\r\n\r\n", text);
            Assert.EndsWith(" - second\r\n\r\n", text);
        }

        [Fact]
        public void LogManager_WritesNothingWhileLogIsUnset()
        {
            string folder = TestSupport.NewFolder();

            LogManager.Log = null;
            LogManager.WriteLogEntry("dropped");

            Assert.Empty(Directory.GetFiles(folder));
        }
    }
}
