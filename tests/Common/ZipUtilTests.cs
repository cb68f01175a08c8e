/*
 * Checks ZipUtil round trips with and without a password, and checks that extraction skips entries
 * whose paths leave the output folder. The source tree has a nested file, an empty folder and an
 * .ini file, and the archive leaves out the .ini file.
 */
using System.IO;
using BrireVel.Common.Compression;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace BrireVel.Tests.Common
{
    public class ZipUtilTests
    {
        private static string MakeTree()
        {
            string data = Path.Combine(TestSupport.NewFolder(), "data");
            Directory.CreateDirectory(Path.Combine(data, "sub"));
            Directory.CreateDirectory(Path.Combine(data, "empty"));
            File.WriteAllText(Path.Combine(data, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(data, "sub", "b.txt"), "beta");
            File.WriteAllText(Path.Combine(data, "setup.ini"), "[x]");
            return data;
        }

        [Theory]
        [InlineData(null)]
        [InlineData("secret")]
        public void ZipFiles_ThenUnZipFiles_RestoresTheTreeWithoutIniFiles(string password)
        {
            string data = MakeTree();
            string output = TestSupport.NewFolder();

            // The archive is written into the folder being zipped, as data/archive.zip.
            ZipUtil.ZipFiles(data, "archive.zip", password);
            // Zipping again over the archive of the first run leaves that archive out.
            ZipUtil.ZipFiles(data, "archive.zip", password);
            string archive = Path.Combine(data, "archive.zip");
            Assert.True(File.Exists(archive));

            // Passing true removes the archive after extraction, which the last assertion checks;
            // the second test passes false, and there the archive stays.
            ZipUtil.UnZipFiles(archive, output, password, true);

            // Entries keep the zipped folder's own name as their top folder, so the files land
            // under output/data.
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(output, "data", "a.txt")));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(output, "data", "sub", "b.txt")));
            Assert.False(File.Exists(Path.Combine(output, "data", "setup.ini")));
            Assert.False(File.Exists(Path.Combine(output, "data", "archive.zip")));
            Assert.False(File.Exists(archive));
        }

        [Fact]
        public void UnZipFiles_SkipsEntriesThatLeaveTheOutputFolder()
        {
            string folder = TestSupport.NewFolder();
            string archive = Path.Combine(folder, "evil.zip");
            // The archive is built directly with SharpZipLib so that it can hold a name that
            // climbs into the parent folder.
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(archive)))
            {
                foreach (string name in new[] { "../escaped.txt", "kept.txt" })
                {
                    zip.PutNextEntry(new ZipEntry(name));
                    zip.Write(new byte[] { 65 }, 0, 1);
                }
            }
            string output = Path.Combine(folder, "out");

            // The output folder does not exist yet, and the kept entry is still extracted next to
            // the skipped one.
            ZipUtil.UnZipFiles(archive, output, null, false);

            Assert.True(File.Exists(Path.Combine(output, "kept.txt")));
            Assert.False(File.Exists(Path.Combine(folder, "escaped.txt")));
            Assert.True(File.Exists(archive));
        }
    }
}
