/*
 * Tests the image and grid helpers, checking results pixel by pixel on small single-colour bitmaps
 * made by Filled. It covers column sizing for a DataGrid bound to a table or a list, icon creation
 * and saving, overlays, grayscale, image lists, and conversion between plain text and RTF. The
 * image-list test compiles and loads a library that embeds a PNG, so the embedded-resource lookup
 * has something to find by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BrireVel.Common;
using Xunit;

namespace BrireVel.Tests.Forms
{
    public class UtilsFormsImageTests
    {
        /// <summary>
        /// Returns a square bitmap of the given size filled with one colour; the caller owns it.
        /// </summary>
        private static Bitmap Filled(int size, Color color)
        {
            Bitmap bitmap = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.Clear(color);
            return bitmap;
        }

        /// <summary>
        /// Hidden is marked Browsable(false), so a grid bound to Row objects should get columns
        /// only for Name and Count.
        /// </summary>
        public class Row
        {
            public string Name { get; set; }
            [Browsable(false)]
            public string Hidden { get; set; }
            public int Count { get; set; }
        }

        [Fact]
        public void SizeDataGridColumnsToContent_SizesColumnsOfTablesAndLists()
        {
            using (Form form = new Form())
            {
                DataGrid grid = new DataGrid();
                form.Controls.Add(grid);
                DataTable table = new DataTable("People");
                table.Columns.Add("A");
                table.Columns.Add("B");
                table.Rows.Add("x", "a much longer value than the header");
                grid.DataSource = table;

                // For a DataTable the table style maps to the table's name, and widths follow
                // content. Column B holds a 35-character value while A's longest text is one
                // character, so B ends more than three times wider.
                UtilsForms.SizeDataGridColumnsToContent(grid, -1);

                GridColumnStylesCollection columns = grid.TableStyles[0].GridColumnStyles;
                Assert.Equal("People", grid.TableStyles[0].MappingName);
                Assert.True(columns[1].Width > columns[0].Width * 3);

                grid.DataSource = new List<Row> { new Row { Name = "a much longer value than the header", Count = 1 } };
                UtilsForms.SizeDataGridColumnsToContent(grid, 1);

                columns = grid.TableStyles[0].GridColumnStyles;
                Assert.Equal(2, columns.Count);
                // Count is the second of two columns, so the hidden property was skipped.
                Assert.Equal("Count", columns[1].MappingName);
                Assert.True(columns[0].Width > columns[1].Width * 3);
            }
        }

        [Fact]
        public void Icons_FromImageAndSavedToFile()
        {
            Icon icon = UtilsForms.GetIconFromImage(Filled(32, Color.Red));
            string path = Path.Combine(TestSupport.NewFolder(), "red.ico");

            UtilsForms.SaveIconToFile(icon, path);

            // Reading the saved file back gives a 32 by 32 icon, the size of the source bitmap.
            Assert.Equal(new Size(32, 32), new Icon(path).Size);
            Assert.Null(UtilsForms.GetIconFromImage(null));
        }

        [Fact]
        public void ImageOverlayOnImage_PlacesTheOverlayInTheCorner()
        {
            // BottomRight puts the 8-pixel overlay in the last 8 rows and columns, so pixel
            // (31,31) is blue while both top corners keep the red base.
            Bitmap result = UtilsForms.ImageOverlayOnImage(Filled(32, Color.Red), Filled(8, Color.Blue), AlignOverlay.BottomRight);

            Assert.Equal(Color.Blue.ToArgb(), result.GetPixel(31, 31).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), result.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), result.GetPixel(31, 0).ToArgb());
            // An AlignOverlay value the method has no case for throws NotImplementedException.
            Assert.Throws<NotImplementedException>(() => UtilsForms.ImageOverlayOnImage(Filled(4, Color.Red), Filled(2, Color.Blue), (AlignOverlay)9));
        }

        [Fact]
        public void GrayScaleImage_UsesLuminanceWeights()
        {
            Color pixel = UtilsForms.GrayScaleImage(Filled(4, Color.Red)).GetPixel(1, 1);

            // Pure red times a red weight near 0.3 lands at 76 or 77 (0.299 × 255 = 76.2, 0.3 ×
            // 255 = 76.5), and all three channels take that value.
            Assert.InRange(pixel.R, 76, 77);
            Assert.Equal(pixel.R, pixel.G);
            Assert.Equal(pixel.R, pixel.B);
        }

        [Fact]
        public void ImageLists_TakeFileTypeIconsImagesAndResources()
        {
            string picture = Path.Combine(TestSupport.NewFolder(), "dot.png");
            Filled(4, Color.Green).Save(picture, ImageFormat.Png);
            string library = Path.Combine(TestSupport.NewFolder(), "IconLibrary.dll");
            TestSupport.Compile(library, "class Nothing { }", picture);
            // Loading the compiled library lets AddEmbeddedResource find dot.png by name among the
            // loaded assemblies.
            Assembly.LoadFrom(library);

            // With true, both the icon for an extension and the icon taken from a file are 32 by
            // 32.
            Assert.Equal(new Size(32, 32), UtilsForms.GetImageOfFileExt(".pdf", true).Size);
            Assert.Equal(new Size(32, 32), UtilsForms.ExtractIcon(picture, true).Size);

            ImageList list = new ImageList();
            // The extension is accepted with or without its leading dot.
            UtilsForms.AddIconOfFileExt("txt", list);
            UtilsForms.AddIconOfFileExt(".doc", false, list);
            UtilsForms.AddFromImage(Filled(16, Color.Red), list);
            UtilsForms.AddFromImage(SystemIcons.Information, list);
            UtilsForms.AddEmbeddedResource("dot.png", list);

            Assert.Equal(5, list.Images.Count);
            // The 4-pixel green PNG is scaled to the list's image size, 16 by 16 by default, so
            // pixel (8,8) exists and is green.
            Assert.Equal(Color.Green.ToArgb(), ((Bitmap)list.Images[4]).GetPixel(8, 8).ToArgb());
            Assert.Throws<ArgumentException>(() => UtilsForms.AddEmbeddedResource("missing.png", list));
        }

        [Fact]
        public void Rtf_TextAndRtfConvertBothWays()
        {
            string rtf = UtilsForms.GetRtfFromText("Zo\u00eb {1} \\ \u0141\r\nline 2");

            Assert.StartsWith(@"{\rtf1\ansi", rtf);
            Assert.Contains(@"Zo\u235? \{1\} \\ \u321?\par" + "\n" + "line 2}", rtf);
            // Coming back, the line break is a single \n; trailing newlines are trimmed before
            // comparing.
            Assert.Equal("Zo\u00eb {1} \\ \u0141\nline 2", UtilsForms.GetTextFromRtf(rtf).TrimEnd('\n'));
            // Only the body between the {\rtf1 header and the closing brace is kept, without the
            // final newline.
            Assert.Equal(@"{\f0 x}\par", UtilsForms.ExctractRtfContents("{\\rtf1 {\\f0 x}\\par\n}"));
        }
    }
}
