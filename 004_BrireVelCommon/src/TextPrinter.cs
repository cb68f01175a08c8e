/*
 * Prints plain text through Windows Forms printing, with an optional bitmap centered behind each
 * page. TextPrintDocument opens a reader over its text when a print run begins, each page event
 * reads lines from it, and the end event closes it, so one reader carries position across a run's
 * pages. TextPrinter shows a document in a preview dialog.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace BrireVel.Common
{
  public class TextPrintDocument : PrintDocument
  {
    private Font _printFont;
    private Bitmap _imgWatermark;

    /// <summary>
    /// Created in OnBeginPrint and advanced by OnPrintPage, so it is only usable between the begin
    /// and end of a print run.
    /// </summary>
    private StringReader _stringReader;
    private string _text = String.Empty;

    public TextPrintDocument()
    {
      _printFont = new Font("Arial", 10);
    }

    public TextPrintDocument(string text)
      : this()
    {
      _text = text;
    }

    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }

    public Font Font
    {
      get { return _printFont; }
      set { _printFont = value; }
    }

    public Bitmap Watermark
    {
      get { return _imgWatermark; }
      set { _imgWatermark = value; }
    }

    protected override void OnBeginPrint(PrintEventArgs e)
    {
      base.OnBeginPrint(e);
      _stringReader = new StringReader(_text);
    }

    protected override void OnEndPrint(PrintEventArgs e)
    {
      base.OnEndPrint(e);
      _stringReader.Close();
    }

    protected override void OnPrintPage(PrintPageEventArgs e)
    {
      base.OnPrintPage(e);

      Graphics graphics = e.Graphics;
      float left = e.MarginBounds.Left;
      float top = e.MarginBounds.Top;
      float lineHeight = _printFont.GetHeight(graphics);
      // Kept fractional: a margin height of 1000 with lineHeight 15 gives 66.67, so the loop
      // prints 67 lines, the last starting at top + 990.
      float linesPerPage = e.MarginBounds.Height/lineHeight;
      int count = 0;
      string line = null;

      if (_imgWatermark != null)
      {
        // Centers on the whole page rather than the margins, and Math.Max pins an image larger
        // than the page to the top or left edge.
        int watermarkTop = Math.Max(0, (e.PageBounds.Height - _imgWatermark.Height)/2);
        int watermarkLeft = Math.Max(0, (e.PageBounds.Width - _imgWatermark.Width)/2);
        graphics.DrawImage(_imgWatermark, watermarkLeft, watermarkTop,
                           _imgWatermark.Width, _imgWatermark.Height);
      }

      // Reads line by line and prints until...
      while (count < linesPerPage &&
             (line = _stringReader.ReadLine()) != null)
      {
        graphics.DrawString(line, _printFont, Brushes.Black,
                            left, top + count++*lineHeight);
      }

      // ... we print one page per piece of text ...
      if (line != null && _stringReader.Peek() != -1)
      {
        e.HasMorePages = true;
      }
      // ... or if there is none left.
      else
      {
        e.HasMorePages = false;
      }
    }
  }

  public class TextPrinter
  {
    #region TextPrintDocument methods

    public static void PrintPreview(string text)
    {
      PrintPreview(null, text);
    }

    public static void PrintPreview(Form parent, string text)
    {
      PrintPreview(parent, new TextPrintDocument(text));
    }

    public static void PrintPreview(TextPrintDocument document)
    {
      PrintPreview(null, document);
    }

    /// <summary>
    /// Each call builds and disposes its own dialog after ShowDialog returns, and parent may be
    /// null.
    /// </summary>
    public static void PrintPreview(Form parent, TextPrintDocument document)
    {
      PrintPreviewDialog dlgPrintPreview = new PrintPreviewDialog();

      dlgPrintPreview.AutoScrollMargin = new Size(0, 0);
      dlgPrintPreview.AutoScrollMinSize = new Size(0, 0);
      dlgPrintPreview.ClientSize = new Size(400, 300);
      dlgPrintPreview.Enabled = true;
      dlgPrintPreview.MaximumSize = new Size(0, 0);
      dlgPrintPreview.Name = "dlgPrintPreview";
      dlgPrintPreview.Opacity = 1;
      dlgPrintPreview.TransparencyKey = Color.Empty;

      dlgPrintPreview.Document = document;

      dlgPrintPreview.ShowDialog(parent);
      dlgPrintPreview.Dispose();
    }

    #endregion
  }
}
