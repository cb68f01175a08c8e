using System;
using System.Data;
using System.Text;
using System.IO;

namespace BrireVel.Common
{
	/// <summary>Class used to write a data table as a comma separated value file.</summary>
	public class CsvWriter
	{
		/// <summary>
		/// Writes a data table in RFC 4180 format.
		/// </summary>
		/// <param name="fileName">Name of file to write to.</param>
		/// <param name="table">Table to get data from.</param>
		/// <param name="header">Include header.</param>
		/// <param name="quoteall">Indicates if the fields should all be quoted.</param>
		public static void WriteToFile(string fileName, DataTable table, bool header, bool quoteall)
		{
			// An existing file is overwritten, not appended to, and the text is written as UTF-8.
			using (StreamWriter stream = new StreamWriter(fileName, false, Encoding.UTF8))
			{
				WriteToStream(stream, table, header, quoteall);
			}
		}
		
		/// <summary>
		/// Writes a data table to a string as a comma separated value file.
		/// </summary>
		/// <param name="table">Table to get data from.</param>
		/// <param name="header">Include header.</param>
		/// <param name="quoteall">Indicates if the fields should all be quoted.</param>
		/// <returns>A string with the delimited data.</returns>
		public static string WriteToString(DataTable table, bool header, bool quoteall)
		{
			StringWriter stream = new StringWriter();
			WriteToStream(stream, table, header, quoteall);
			return stream.ToString();
		}
		
		/// <summary>
		/// Writes a data table to a stream as a comma separated value file.
		/// </summary>
		/// <param name="stream">Stream to write to.</param>
		/// <param name="table">Table to get data from.</param>
		/// <param name="header">Include header.</param>
		/// <param name="quoteall">Indicates if the fields should all be quoted.</param>
		public static void WriteToStream(TextWriter stream, DataTable table, bool header, bool quoteall)
		{
			//Write header
			if (header)
			{
				// Caption falls back to the column name when no caption is set. A table with no
				// columns writes nothing for the header or the rows.
				for (int x = 0; x < table.Columns.Count; x++)
				{
					WriteItem(stream, table.Columns[x].Caption, quoteall);
					// Fields are separated by commas, and each record ends with CRLF after its
					// last field.
					if (x < table.Columns.Count - 1)
						stream.Write(',');
					else
						stream.Write("\r\n");
				}
			}
			//Write data
			foreach (DataRow row in table.Rows)
			{
				for (int x = 0; x < table.Columns.Count; x++)
				{
					CsvWriter.WriteItem(stream, row[x], quoteall);
					if (x < table.Columns.Count - 1)
						stream.Write(',');
					else
						stream.Write("\r\n");
				}
			}
		}
		
		private static void WriteItem(TextWriter stream, object item, bool quoteall)
		{
			// A null item writes an empty field. A DBNull value also writes an empty field, since
			// its ToString is empty.
			if (item == null)
				return;
			string s = item.ToString();
			// A field is quoted when quoteall is set or when it holds a quote, comma, CR or LF.
			// Inner quotes are doubled, so a"b becomes "a""b".
			if (quoteall || s.IndexOfAny("\",\n\r".ToCharArray()) > -1)
			{
				stream.Write("\"" + s.Replace("\"", "\"\"") + "\"");
			}
			else
				stream.Write(s);
		}
	}
}
