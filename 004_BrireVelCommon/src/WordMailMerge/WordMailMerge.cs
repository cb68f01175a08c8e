using System;
using System.Linq;
using Word = Microsoft.Office.Interop.Word;
using System.Data;

namespace BrireVel.Common.WordMailMerge
{
    /// <summary>
    /// Static helpers that build a Word mail-merge data source document from a DataTable.
    /// </summary>
    public class WordMailMerge
    {
		private WordMailMerge()
		{
		}
		static object oMissing = System.Reflection.Missing.Value;
		static object oFalse = false;
		static object oTrue = true;

		static bool _useExcelTempSource = true;

		/// <summary>
		/// Writes one DataTable row into the first table of the document; DBNull becomes "". Table
		/// row rowIndex + 2 is used because Word indices start at 1 and row 1 is the header, so
		/// data row 0 lands in table row 2 and column 0 in cell column 1.
		/// </summary>
		private static void FillRow(Word._Document oDoc, int rowIndex, DataTable dataTable)
		{
			DataRow row = dataTable.Rows[rowIndex];

			for (int i = 0; i < row.ItemArray.Length; i++)
			{
				var s = row.ItemArray[i] == System.DBNull.Value ? "" : row.ItemArray[i].ToString();
				oDoc.Tables[1].Cell(rowIndex + 2, i + 1).Range.InsertAfter(s);
			}
		}

		/// <summary>
		/// Adds a new document holding a table of Rows.Count + 1 rows by Columns.Count columns, for
		/// example 3 rows by 2 columns for a 2-row, 2-column DataTable. It writes the column names
		/// into row 1 and the data rows below them. It saves through ActiveDocument, which assumes
		/// the new document is the active one, then closes it without saving again.
		/// </summary>
		private static void CreateMailMergeSourceDataFile(
			Word.Application wordApp, 
			Word._Document wordDoc, 
			string filePath, 
			DataTable dataTable)
		{
			object filename = filePath;
			Word._Document newDoc = wordApp.Documents.Add(ref oMissing, ref oMissing, ref oMissing, ref oMissing);

			Word.Range wrdRngWord = wordApp.Selection.Range;

			newDoc.Tables.Add(wrdRngWord, dataTable.Rows.Count + 1, dataTable.Columns.Count, ref oMissing, ref oMissing);

			for (int i = 0; i < dataTable.Columns.Count; i++)
			{
				newDoc.Tables[1].Cell(1, i + 1).Range.InsertAfter(dataTable.Columns[i].ColumnName);
			}

			for (int i = 0; i < dataTable.Rows.Count; i++)
			{
				FillRow(newDoc, i, dataTable);
			}

			wordApp.ActiveDocument.SaveAs(ref filename, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
			newDoc.Close(ref oFalse, ref oMissing, ref oMissing);
		}
    }
}
