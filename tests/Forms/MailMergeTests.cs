/*
 * Exercises MailMerger against text, HTML and RTF targets: plain parameters, collections with
 * groups, footers and sub-collections, forced item counts, parameters stored inside the template,
 * and the helper types around them. The constructor switches the thread to the invariant culture
 * and Dispose restores the culture captured before, so dates and numbers in the expected strings
 * do not depend on the machine. The Merge helper registers LinesEvaluator on every merger, so any
 * parameter whose SourceType is TestLines gets its rows from the shared Lines table.
 */
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using BrireVel.Common;
using BrireVel.Common.MailMerge;
using Xunit;

namespace BrireVel.Tests.Forms
{
    public class MailMergeTests : IDisposable
    {
        /// <summary>
        /// The field initializer captures the culture before the constructor body swaps it.
        /// </summary>
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        public MailMergeTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
        }

        /// <summary>
        /// Fills the "Lines" sub-collection with the lines whose OrderId the arguments name ("OrderId=2").
        /// </summary>
        private class LinesEvaluator : IMailMergeParameterEvaluator
        {
            /// <summary>
            /// Order 1 has one line, order 2 has two and order 3 has none; the table is static, so
            /// every evaluator instance reads the same rows.
            /// </summary>
            public static DataTable Lines = MakeTable("OrderId,Text", new object[] { 1, "a1" }, new object[] { 2, "b1" }, new object[] { 2, "b2" });

            public void Evaluate(MailMergeParameter parameter)
            {
                // The arguments become the row filter and rows are sorted by Text, so "OrderId=2"
                // yields b1 then b2.
                parameter.Value = new DataView(Lines, parameter.Arguments, "Text", DataViewRowState.CurrentRows);
            }
            public string ConvertObjectToString(object obj) { return obj.ToString(); }
            public string ConvertFieldToString(string field) { return field; }
            public string ParameterSourceType { get { return "TestLines"; } }
            public int MaxRowCount { get; set; }
            public void Dispose() { }
        }

        private static DataTable MakeTable(string columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string column in columns.Split(','))
                table.Columns.Add(column, column == "Id" || column == "OrderId" || column == "Qty" ? typeof(int) : typeof(string));
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        private static DataView Orders()
        {
            // Rows are already ordered by category, two Food items then one Tools item, and the
            // GroupBy expectations follow that order.
            return MakeTable("Id,Category,Item,Qty",
                new object[] { 1, "Food", "Apple", 3 }, new object[] { 2, "Food", "Bread", 2 }, new object[] { 3, "Tools", "Hammer", 1 }).DefaultView;
        }

        private static MailMergeParameter Collection(string name, object value)
        {
            return new MailMergeParameter(name, "System.Collections.ICollection", value);
        }

        private static string Merge(TextMailMergeTargetBase target, params MailMergeParameter[] parameters)
        {
            using (MailMerger merger = new MailMerger(target))
            {
                merger.Parameters.AddRange(parameters);
                merger.RegisterParameterEvaluator(new LinesEvaluator());
                merger.Merge();
                return target.Result;
            }
        }

        [Fact]
        public void Merge_FillsParametersCollectionsGroupsFootersAndSubCollections()
        {
            CustomTextProvider.Instance["MM_Res"] = "Resource text";
            // Traced with these rows: the group header is printed when the category changes,
            // before Apple and before Hammer. Counter1Base gives a 1-based index padded to four
            // characters, ",-6" left-aligns the item to six characters and ",3" right-aligns the
            // quantity to three. The sub-collection argument becomes OrderId=1, OrderId=2 and
            // OrderId=3, and the last matches no line. The footer runs once with the last row, and
            // the Res field reads MM_Res through the custom text set above.
            TextMailMergeTarget target = new TextMailMergeTarget(
                "Dear {{Name}}, {{Today}}\n" +
                "{{Collection Orders}}{{GroupBy Orders[\"Category\"]}}[{{Orders[\"Category\"]}}]\n{{EndGroupBy}}" +
                "{{Counter1Base[Orders]}} {{Orders[\"Item,-6\"]}}|{{Orders[\"Qty,3\"]}}\n" +
                "{{SubCollection Lines,OrderId=Orders[\"Id\"]}}  - {{Lines[\"Text\"]}}\n{{EndSubCollection}}" +
                "{{Footer Orders}}last={{Orders[\"Item\"]}}\n{{EndFooter}}{{EndCollection}}" +
                "{{Res,BrireVel.Common,MM_Res}}");

            string result = Merge(target, new MailMergeParameter("Name", "System.String", "Ann"), Collection("Orders", Orders()),
                new MailMergeParameter("Lines", "System.Collections.ICollection") { SourceType = "TestLines" });

            Assert.Equal("Dear Ann, " + DateTime.Now.ToShortDateString() + "\n" +
                "[Food]\n   1 Apple |  3\n  - a1\n" +
                "   2 Bread |  2\n  - b1\n  - b2\n" +
                "[Tools]\n   3 Hammer|  1\nlast=Hammer\n" +
                "Resource text", result);
        }

        [Fact]
        public void Merge_ForcedItemCountCutsOrPadsTheList()
        {
            string template = "{{Collection Orders,COUNT}}{{Counter[Orders]}}:{{Orders[\"Item\"]}};{{EndCollection}}";

            // A count of 4 pads the three rows with an empty fourth item, and a count of 1 keeps
            // only the first row. With a footer, the footer follows the last real row, before the
            // padding item.
            Assert.Equal("   0:Apple;   1:Bread;   2:Hammer;   3:;",
                Merge(new TextMailMergeTarget(template.Replace("COUNT", "4")), Collection("Orders", Orders())));
            Assert.Equal("   0:Apple;",
                Merge(new TextMailMergeTarget(template.Replace("COUNT", "1")), Collection("Orders", Orders())));
            Assert.Equal("   0:Apple;   1:Bread;   2:Hammer;last=Hammer;   3:;",
                Merge(new TextMailMergeTarget(template.Replace("COUNT", "4").Replace("{{EndCollection}}", "{{Footer Orders}}last={{Orders[\"Item\"]}};{{EndFooter}}{{EndCollection}}")),
                    Collection("Orders", Orders())));
        }

        [Fact]
        public void Merge_ParametersOfACollectionTypeAreCollections()
        {
            // A parameter typed as DataView is also merged as a collection.
            Assert.Equal("Apple;Bread;Hammer;",
                Merge(new TextMailMergeTarget("{{Collection Orders}}{{Orders[\"Item\"]}};{{EndCollection}}"),
                    new MailMergeParameter("Orders", "System.Data.DataView", Orders())));
        }

        [Fact]
        public void Merge_NullCollectionRemovesTheBlockAndUnsetParametersStay()
        {
            // A null collection removes its whole block, text included, and leaves both
            // surrounding spaces; a parameter without a value keeps its field unchanged.
            Assert.Equal("a  {{Name}}",
                Merge(new TextMailMergeTarget("a {{Collection Orders}}x{{Orders[\"Item\"]}}{{EndCollection}} {{Name}}"),
                    Collection("Orders", null), new MailMergeParameter("Name")));
        }

        [Fact]
        public void Parameters_AreWrittenIntoTheTemplateAndReadBack()
        {
            TextMailMergeTarget text = new TextMailMergeTarget("Hello {{Name}}");
            MailMergeParameter page = new MailMergeParameter("PageSetup") { SourceType = "Page", Source = "9;827;1169;10;20;30;40;True" };
            text.WriteParameters(new[] { new MailMergeParameter("Name", "System.String", "Ann"), new MailMergeParameter("Qty", "System.Int32", 5), page });
            // Writing the same parameters twice still leaves three of them. A merger built on the
            // resulting source reads them back with typed values and the page Source string
            // intact, and the merged result no longer shows them.
            text.WriteParameters(new[] { new MailMergeParameter("Name", "System.String", "Ann"), new MailMergeParameter("Qty", "System.Int32", 5), page });

            MailMerger merger = new MailMerger(new TextMailMergeTarget(text.Source));
            Assert.Equal(3, merger.Parameters.Count);
            Assert.Equal(5, merger.Parameters["Qty"].Value);
            Assert.Equal("9;827;1169;10;20;30;40;True", merger.Parameters["PageSetup"].Source);
            merger.Merge();
            Assert.Equal("Hello Ann", ((TextMailMergeTarget)merger.Target).Result);

            HtmlMailMergeTarget html = new HtmlMailMergeTarget("<p>{{Name}}</p>");
            html.WriteParameters(new[] { new MailMergeParameter("Name", "System.String", "Bob") });
            // The HTML target stores its parameters in a hidden div.
            Assert.Contains("<div style=\"visibility: hidden\">", html.Source);
            Assert.Equal("Bob", new MailMerger(new HtmlMailMergeTarget(html.Source)).Parameters["Name"].Value);
        }

        [Fact]
        public void RtfTarget_EscapesValuesAndWritesUnicode()
        {
            RtfMailMergeTarget target = new RtfMailMergeTarget(@"{\rtf1\ansi Hello \{\{Name\}\}!\par}");

            string result = Merge(target, new MailMergeParameter("Name", "System.String", "Zo\u00eb {x} \u0141"));

            Assert.Equal(@"{\rtf1\ansi Hello  Zo\u235? \{x\} \u321?!\par}", result);
            Assert.Equal("Hello  Zo\u00eb {x} \u0141!", UtilsForms.GetTextFromRtf(result).TrimEnd('\n'));

            target = new RtfMailMergeTarget(@"{\rtf1\ansi \{\{Collection Orders\}\}\{\{Orders[""Item""]\}\}\par " +
                @"\{\{SubCollection Lines,OrderId=Orders[""Id""]\}\}- \{\{Lines[""Text""]\}\}\par \{\{EndSubCollection\}\}\{\{EndCollection\}\}End\par}");
            result = Merge(target, Collection("Orders", Orders()), new MailMergeParameter("Lines", "System.Collections.ICollection") { SourceType = "TestLines" });
            Assert.Equal(" Apple\n-  a1\n Bread\n-  b1\n-  b2\n Hammer\nEnd", UtilsForms.GetTextFromRtf(result).TrimEnd('\n'));
        }

        [Fact]
        public void GetUsedCollectionPaths_ListsEachFieldOnce()
        {
            TextMailMergeTarget target = new TextMailMergeTarget("{{Orders[\"Item,-6\"]}} {{orders[\"Qty\"]}} {{Orders[\"Item\"]}} {{Other[\"X\"]}}");

            // Only fields of Orders are listed, matched without regard to case, with the format
            // after the comma stripped and each field listed once in order of first use.
            Assert.Equal(new[] { "Item", "Qty" }, target.GetUsedCollectionPaths("Orders"));
        }

        [Fact]
        public void GetListAtIndex_FindsTheEnclosingList()
        {
            string text = "top {{Collection Orders,3}} a {{SubCollection Lines,x}} b {{EndSubCollection}} c {{EndCollection}}";
            TextMailMergeTarget target = new TextMailMergeTarget(text);
            MailMergeListType type = MailMergeListType.None;
            string name = null;

            target.GetListAtIndex(text, text.IndexOf(" a "), ref type, ref name);
            Assert.Equal(MailMergeListType.Collection, type);
            Assert.Equal("Orders", name);

            // A position inside the sub-collection gives the sub-collection, the innermost list
            // around it, and a position before any list gives None.
            target.GetListAtIndex(text, text.IndexOf(" b "), ref type, ref name);
            Assert.Equal(MailMergeListType.SubCollection, type);
            Assert.Equal("Lines", name);

            target.GetListAtIndex(text, 1, ref type, ref name);
            Assert.Equal(MailMergeListType.None, type);
        }

        [Fact]
        public void StringFormatProvider_CutsStringsWithL()
        {
            MailMergeStringFormatProvider provider = new MailMergeStringFormatProvider();

            // L5 cuts a string to five characters and leaves shorter ones alone; other formats
            // pass through, so N1 turns 2.25 into 2.3 under the invariant culture.
            Assert.Equal("abcde|abc|2.3", string.Format(provider, "{0:L5}|{1:L5}|{2:N1}", "abcdefgh", "abc", 2.25));
            Assert.Throws<ArgumentNullException>(() => provider.Format("L5", null, provider));
        }

        [Fact]
        public void Parameter_TextValueConvertsToItsType()
        {
            MailMergeParameter parameter = new MailMergeParameter("Qty", "System.Int32");
            parameter.LinkedValues["row"] = 1;

            // A text that parses sets the typed value and clears the linked values; text that does
            // not parse, as in the next step, leaves the last value in place.
            parameter.TextValue = "42";
            Assert.Equal(42, parameter.Value);
            Assert.Empty(parameter.LinkedValues);

            parameter.TextValue = "many";
            Assert.Equal(42, parameter.Value);
            Assert.Equal("{{Qty}}", parameter.MergeName);
        }

        [Fact]
        public void ParameterCollection_Lookups()
        {
            MailMergeParameter name = new MailMergeParameter("Name");
            MailMergeParameterCollection parameters = new MailMergeParameterCollection();
            parameters.Add(name);
            // A null array is ignored, while Add with null and AddRange with a null collection
            // throw; Contains compares by reference, and Clone holds the same parameter objects.
            parameters.AddRange((MailMergeParameter[])null);

            Assert.Same(name, parameters["Name"]);
            Assert.Null(parameters["Missing"]);
            Assert.False(parameters.Contains(new MailMergeParameter("Name")));
            Assert.Same(name, parameters.Clone()[0]);
            Assert.Throws<ArgumentNullException>(() => parameters.Add(null));
            Assert.Throws<ArgumentNullException>(() => parameters.AddRange((MailMergeParameterCollection)null));
        }
    }
}
