/*
 * Tests the printing helpers: looking up a type by its full name, applying a page setup stored as
 * a semicolon-separated mail-merge parameter to a PrintDocument, counting the pages of plain text,
 * and the preview dialog around a text document. Pages are counted by printing through a preview
 * controller, so no printer is needed.
 */
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using BrireVel.Common;
using BrireVel.Common.MailMerge;
using Xunit;

namespace BrireVel.Tests.Forms
{
    public class PrintingTests
    {
        [Fact]
        public void Helper_GetTypeSearchesEveryLoadedAssembly()
        {
            Assert.Equal(typeof(CsvWriter), Helper.GetType("BrireVel.Common.CsvWriter"));
            Assert.Equal(typeof(string), Helper.GetType("System.String"));
            // An unknown name gives null, not an exception.
            Assert.Null(Helper.GetType("No.Such.Type"));
        }

        [Fact]
        public void Helper_SetPrintDocumentPageSettingsAppliesTheStoredPageSetup()
        {
            PrintDocument document = new PrintDocument();

            // Field 5 becomes PaperKind.Legal. The four numbers 10;20;30;40 end up as bottom 10,
            // top 20, left 30 and right 40, and "True" turns landscape on.
            Helper.SetPrintDocumentPageSettings(document, new MailMergeParameter("PageSetup") { Source = "5;0;0;10;20;30;40;True" });

            Assert.Equal(PaperKind.Legal, document.DefaultPageSettings.PaperSize.Kind);
            Assert.Equal(new Margins(30, 40, 20, 10), document.DefaultPageSettings.Margins);
            Assert.True(document.DefaultPageSettings.Landscape);

            // A kind that does not parse gives a custom size from the next two fields, 500 by 600.
            // The lowercase "true" is expected to leave landscape off.
            Helper.SetPrintDocumentPageSettings(document, new MailMergeParameter("PageSetup") { Source = "x;500;600;1;2;3;4;true" });

            Assert.Equal(PaperKind.Custom, document.DefaultPageSettings.PaperSize.Kind);
            Assert.Equal(500, document.DefaultPageSettings.PaperSize.Width);
            Assert.Equal(600, document.DefaultPageSettings.PaperSize.Height);
            Assert.False(document.DefaultPageSettings.Landscape);
        }

        private static int CountPages(string text)
        {
            TextPrintDocument document = new TextPrintDocument(text);
            // The preview controller keeps each printed page instead of sending it to a printer,
            // so the number of page infos is the page count.
            PreviewPrintController controller = new PreviewPrintController();
            document.PrintController = controller;
            document.Print();
            return controller.GetPreviewPageInfo().Length;
        }

        [Fact]
        public void TextPrintDocument_TextLongerThanAPageGivesMorePages()
        {
            Assert.Equal(1, CountPages("one\ntwo"));
            // 150 lines take three pages, so one page holds between 50 and 74 lines under the
            // default page settings.
            Assert.Equal(3, CountPages(string.Join("\n", Enumerable.Range(1, 150).Select(i => "line " + i))));
        }

        [Fact]
        public void TextPrinter_PrintPreviewShowsTheDocument()
        {
            PrintPreviewDialog preview = null;

            // The callback gets the form shown during the call; keeping it lets the test read the
            // preview's document afterwards.
            TestSupport.AnswerDialogs(() => TextPrinter.PrintPreview("hello"), form => preview = form as PrintPreviewDialog);

            Assert.NotNull(preview);
            Assert.Equal("hello", ((TextPrintDocument)preview.Document).Text);
        }
    }
}
