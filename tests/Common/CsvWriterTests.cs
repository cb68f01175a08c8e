/*
 * Checks CSV output of a DataTable as a string and as a file: the optional header row, quoting
 * only the fields that need it or every field, and replacing an existing file.
 */
using System.Data;
using System.IO;
using System.Text;
using BrireVel.Common;
using Xunit;

namespace BrireVel.Tests.Common
{
    public class CsvWriterTests
    {
        private static DataTable MakeTable()
        {
            DataTable table = new DataTable();
            // The header uses the column caption, so the first column is written as "Full name"
            // and the second keeps its column name.
            table.Columns.Add("name").Caption = "Full name";
            table.Columns.Add("note");
            table.Rows.Add("Ann", "said \"hi\", then\r\nleft");
            table.Rows.Add("Bob", null);
            return table;
        }

        [Fact]
        public void WriteToString_QuotesOnlyWhereNeeded()
        {
            Assert.Equal("Full name,note\r\nAnn,\"said \"\"hi\"\", then\r\nleft\"\r\nBob,\r\n",
                CsvWriter.WriteToString(MakeTable(), true, false));
        }

        [Fact]
        public void WriteToFile_QuotesEverythingWhenAsked()
        {
            string path = Path.Combine(TestSupport.NewFolder(), "out.csv");
            // The old text is longer than the output, so any leftover bytes would show up in the
            // read-back.
            File.WriteAllText(path, "old content that is longer than the new one, to be replaced entirely");

            CsvWriter.WriteToFile(path, MakeTable(), false, true);

            Assert.Equal("\"Ann\",\"said \"\"hi\"\", then\r\nleft\"\r\n\"Bob\",\"\"\r\n", File.ReadAllText(path, Encoding.UTF8));
        }
    }
}
