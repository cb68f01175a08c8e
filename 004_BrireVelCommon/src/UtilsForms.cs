using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using BrireVel.Common;
using BrireVel.Common.Branding;
using BrireVel.Common.Network;

namespace BrireVel.Common
{
	#region APIs

	#region EmfToWmfBitsFlags

	[Flags]
	public enum EmfToWmfBitsFlags
	{
		EmfToWmfBitsFlagsDefault = 0x00000000,
		EmfToWmfBitsFlagsEmbedEmf = 0x00000001,
		EmfToWmfBitsFlagsIncludePlaceable = 0x00000002,
		EmfToWmfBitsFlagsNoXORClip = 0x00000004
	}

	#endregion

	#endregion

	#region Core

	public class UtilsForms
	{
		#region PrivateMethods

		#region GetPropertyValue

		/// <summary>
		/// Returns the value as a string, whether it comes from a readable property or a public
		/// field. It returns "" for a null value, a "No such value" message for an unknown name,
		/// and the exception message on failure, so it never returns null.
		/// </summary>
		private static string GetPropertyValue(object obj, string propertyName)
		{
			string retVal = "";

			try
			{
				Type T = obj.GetType();
				PropertyInfo P = T.GetProperty(propertyName);

				if (P == null || !P.CanRead)
				{
					FieldInfo F = T.GetField(propertyName);

					if (F == null)
					{
						retVal = "No such value " + propertyName;
					}
					else
					{
						object o = F.GetValue(obj);

						if (o != null)
						{
							retVal = o.ToString();
						}
					}
				}
				else
				{
					object o = P.GetValue(obj, null);

					if (o != null)
					{
						retVal = o.ToString();
					}
				}
			}
			catch (Exception ex)
			{
				return ex.Message;
			}

			return retVal;
		}

		#endregion

		#endregion

		#region PublicMethods

		#region SizeDataGridColumnsToContent
		/// <summary>
		/// This function Auto-Sizes the DataGridTableStyle data grid column widths
		/// to accomodate the widest string in the visible cells across nRowsToScan
		/// number of rows or all the rows if you pass nRowsToScan = -1.
		/// </summary>
		/// <param name="dataGrid">Data grid being resized</param>
		/// <param name="nRowsToScan">Number of rows to scan data cells for widest string, -1 to scan all data rows</param>
		public static void SizeDataGridColumnsToContent(DataGrid dataGrid, int nRowsToScan)
		{
			// Graphics used to measure the string
			Graphics graphics = dataGrid.CreateGraphics();

			// Used to create the new table style 
			DataGridTableStyle gridTableStyle = new DataGridTableStyle();

			/*
			  Set up a new grid table style that will be mapped to the underlying
			  table which feeds the information into the grid control. New column
			  styles for each column will be added to this style after we've computed
			  how wide each column must be.
			*/

			try
			{
				// Only DataTable and IList sources are sized. Any other data source leaves the
				// table styles untouched.
				if (dataGrid.DataSource is DataTable)
				{
					DataTable dataTable = (DataTable)dataGrid.DataSource;
					if (dataTable.Rows.Count == 0)
					{
						return;
					}

					// Set number of rows to scan.  -1 means "scan all rows"
					if (-1 == nRowsToScan)
					{
						nRowsToScan = dataTable.Rows.Count;
					}
					else
					{
						nRowsToScan = Math.Min(nRowsToScan, dataTable.Rows.Count);
					}

					// Wipe out any existing table styles
					dataGrid.TableStyles.Clear();

					// Create a new grid table style that will be mapped to the underlying
					//  table which feeds the information into the grid control.  New column
					//  styles for each column will be added to this style after we've computed
					//  how wide each column must be.
					gridTableStyle.MappingName = dataTable.TableName;


					// For each column in table
					for (int columnIndex = 0; columnIndex < dataTable.Columns.Count; ++columnIndex)
					{
						// Get the next column in the table
						DataColumn dataColumn = dataTable.Columns[columnIndex];

						// Create a new grid column style for the new table style we're creating
						DataGridTextBoxColumn gridColumnStyle = new DataGridTextBoxColumn();
						gridColumnStyle.TextBox.Enabled = true;

						// Save the column name in a local 
						gridColumnStyle.HeaderText = dataColumn.ColumnName;

						// Figure out how long the column header text is
						gridColumnStyle.MappingName = dataColumn.ColumnName;

						// Save column width here, we'll need to calculate how wide each column is
						// in the context of the current font
						int nWidth = (int)graphics.MeasureString(gridColumnStyle.HeaderText, dataGrid.Font).Width;

						// Now look through each row of this data table and figure out what the widest
						// entry is
						for (int nRow = 0; nRow < nRowsToScan; ++nRow)
						{
							// Get the nth data row
							DataRow dataRow = dataTable.Rows[nRow];

							// If the cell is not DBNull in this column, and it's wider than any other,
							// we save it.
							if (dataRow[dataColumn.ColumnName] != null)
							{
								// Get size of cell in this row
								int nCellWidthAtThisRow = (int)graphics.MeasureString(dataRow.ItemArray[columnIndex].ToString(), dataGrid.Font).Width;

								// Save the widest one
								nWidth = Math.Max(nWidth, nCellWidthAtThisRow);
							}
						}

						// We have to add a little bit of padding... it seems a bit skimpy without it!
						gridColumnStyle.Width = nWidth + 4;

						// Add this new column style to the table style we are building up
						gridTableStyle.GridColumnStyles.Add(gridColumnStyle);
					}

					// Finally add the new table style to the grid control
					dataGrid.TableStyles.Add(gridTableStyle);
				}

				else if (dataGrid.DataSource is IList)
				{
					IList listData = (IList)dataGrid.DataSource;
					if (listData.Count == 0)
					{
						return;
					}

					// Set number of rows to scan.  -1 means "scan all rows"
					if (-1 == nRowsToScan)
					{
						nRowsToScan = listData.Count;
					}
					else
					{
						nRowsToScan = Math.Min(nRowsToScan, listData.Count);
					}

					// Wipe out any existing table styles
					dataGrid.TableStyles.Clear();

					// Create a new grid table style that will be mapped to the underlying
					//  table which feeds the information into the grid control.  New column
					//  styles for each column will be added to this style after we've computed
					//  how wide each column must be.
					gridTableStyle.MappingName = listData.GetType().Name;

					StringCollection listProperties = new StringCollection();

					// Columns are taken from the first item's public properties, skipping those
					// marked [Browsable(false)]. Every item is assumed to share that type.
					object firstObject = listData[0];

					Type firstObjectType = firstObject.GetType();

					PropertyInfo[] objectPropertyInfoArray = firstObjectType.GetProperties();

					if (objectPropertyInfoArray.Length > 0)
					{
						for (int i = 0; i < objectPropertyInfoArray.Length; i++)
						{
							PropertyInfo oPropertyInfo = objectPropertyInfoArray[i];

							object[] attrs = oPropertyInfo.GetCustomAttributes(typeof(BrowsableAttribute), true);

							if (attrs != null && attrs.Length > 0)
							{
								BrowsableAttribute browsable = (BrowsableAttribute)attrs[0];

								if (!browsable.Browsable)
								{
									continue;
								}
							}

							listProperties.Add(oPropertyInfo.Name);

						}//for i ="0" ...
					}//if (objectPropertyInfoArray.Length ...


					// For each column in data list
					for (int columnIndex = 0; columnIndex < listProperties.Count; columnIndex++)
					{

						// Create a new grid column style for the new table style we're creating
						DataGridTextBoxColumn gridColumnStyle = new DataGridTextBoxColumn();
						gridColumnStyle.TextBox.Enabled = true;

						// Save the column name in a local 
						gridColumnStyle.HeaderText = listProperties[columnIndex];

						// Figure out how long the column header text is
						gridColumnStyle.MappingName = listProperties[columnIndex];

						// Save column width here, we'll need to calculate how wide each column is
						// in the context of the current font
						int nWidth = (int)graphics.MeasureString(gridColumnStyle.HeaderText, dataGrid.Font).Width;

						// Now look through each row of this data table and figure out what the widest
						// entry is
						for (int nRow = 0; nRow < nRowsToScan; ++nRow)
						{
							// If the cell is not DBNull in this column, and it's wider than any other,
							// we save it.
							string odataValue = GetPropertyValue(listData[nRow], listProperties[columnIndex]);
							// GetPropertyValue never returns null, so every scanned row is
							// measured. That includes error text for a missing member.
							if (odataValue != null)
							{
								// Get size of cell in this row
								int nCellWidthAtThisRow = (int)graphics.MeasureString(odataValue, dataGrid.Font).Width;

								// Save the widest one
								nWidth = Math.Max(nWidth, nCellWidthAtThisRow);
							}
						}

						// We have to add a little bit of padding... it seems a bit skimpy without it!
						gridColumnStyle.Width = nWidth + 4;

						// Add this new column style to the table style we are building up
						gridTableStyle.GridColumnStyles.Add(gridColumnStyle);
					}

					// Finally add the new table style to the grid control
					dataGrid.TableStyles.Add(gridTableStyle);

				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				graphics.Dispose();
			}
		}
		#endregion

		#region GetIconFromImage
		public static Icon GetIconFromImage(Image image)
		{
			if (image == null)
			{
				return null;
			}

			// The cast requires a Bitmap. The HICON made by GetHicon is owned by the returned
			// Icon's handle, and Icon.FromHandle does not free it.
			return Icon.FromHandle(((Bitmap)image).GetHicon());
		}
		#endregion

		#region GetImageFromIcon
		public static Image GetImageFromIcon(Icon ico)
		{
			if (ico == null)
			{
				return null;
			}

			ICONINFO oIconInfo = new ICONINFO();

			GetIconInfo(ico.Handle, out oIconInfo);

			Bitmap oBmp = Image.FromHbitmap(oIconInfo.hbmColor);

			// GetIconInfo hands back new bitmap handles that the caller owns. FromHbitmap has
			// already copied the colour bitmap, so both handles can be deleted here.
			DeleteObject(oIconInfo.hbmColor);
			DeleteObject(oIconInfo.hbmMask);

			// Icons below 32 bits per pixel have no alpha channel, so the plain ToBitmap result is
			// good enough for them.
			if (Image.GetPixelFormatSize(oBmp.PixelFormat) < 32)
			{
				oBmp.Dispose();
				return ico.ToBitmap();
			}

			BitmapData bmData = oBmp.LockBits(new Rectangle(0, 0, oBmp.Width, oBmp.Height), ImageLockMode.ReadOnly, oBmp.PixelFormat);
			// This bitmap shares Scan0 with the locked data rather than copying it. It is copied
			// with new Bitmap(oBm2) before the bits are unlocked, which is the only point where
			// its pixels are used.
			Bitmap oBm2 = new Bitmap(bmData.Width, bmData.Height, bmData.Stride, PixelFormat.Format32bppArgb, bmData.Scan0);

			bool bHasAlphaPixels = false;
			// Looks for any partly transparent pixel (alpha strictly between 0 and 255). That is
			// proof the colour bitmap carries real alpha. All-0 or all-255 alpha falls back to
			// ToBitmap.
			for (int i = 0; i <= bmData.Height - 1; i++)
			{
				for (int j = 0; j <= bmData.Width - 1; j++)
				{
					// The offset is row * stride + 4 * column, because each pixel takes 4 bytes at
					// 32 bpp.
					Color oAlphaTest = Color.FromArgb(System.Runtime.InteropServices.Marshal.ReadInt32(bmData.Scan0, bmData.Stride * i + 4 * j));

					if ((oAlphaTest.A > 0) & (oAlphaTest.A < 255))
					{
						bHasAlphaPixels = true;
						break;
					}
				}
				if (bHasAlphaPixels)
				{
					break;
				}
			}

			Bitmap oAlphaBmp = bHasAlphaPixels ? new Bitmap(oBm2) : null;
			oBm2.Dispose();
			oBmp.UnlockBits(bmData);
			oBmp.Dispose();

			if (bHasAlphaPixels)
			{
				return oAlphaBmp;
			}
			else
			{
				using (Bitmap oIconBmp = ico.ToBitmap())
					return new Bitmap(oIconBmp);
			}
		}
		#endregion

		#region SaveIconToFile
		public static void SaveIconToFile(Icon icon, string filePath)
		{
			// Create truncates an existing file, so no bytes of a longer old icon remain.
			using (FileStream stream = new FileStream(filePath, FileMode.Create))
			{
				icon.Save(stream);
				stream.Close();
			}
		}
		#endregion

		#region ImageOverlayOnImage

		/// <summary>
		/// Show overlay Image On Image
		/// </summary>
		/// <param name="image"></param>
		/// <param name="overlayImage"></param>
		/// <param name="alignOverlay"></param>
		/// <returns></returns>
		public static Bitmap ImageOverlayOnImage(Image image, Image overlayImage, AlignOverlay alignOverlay)
		{
			// The copy starts as the base image, so drawing the image again onto it is redundant
			// but harmless. The overlay is then placed against the chosen corner.
			Bitmap b = new Bitmap(image);
			Graphics g = Graphics.FromImage(b);

			g.DrawImage(image, 0, 0);

			switch (alignOverlay)
			{
				case AlignOverlay.TopLeft:
					g.DrawImage(overlayImage, 0, 0);
					break;
				case AlignOverlay.TopRight:
					// If the overlay is larger than the base image, these offsets go negative and
					// the overlay is clipped.
					g.DrawImage(overlayImage, image.Width - overlayImage.Width, 0);
					break;
				case AlignOverlay.BottomLeft:
					g.DrawImage(overlayImage, 0, image.Height - overlayImage.Height);
					break;
				case AlignOverlay.BottomRight:
					g.DrawImage(overlayImage, image.Width - overlayImage.Width, image.Height - overlayImage.Height);
					break;
				default:
					throw new NotImplementedException(alignOverlay.ToString());
			}

			g.Dispose();

			return b;
		}

		#endregion

		#region GrayScale

		/// <summary>
		/// Gray scale Image
		/// </summary>
		/// <param name="image"></param>
		/// <returns></returns>
		public static Bitmap GrayScaleImage(Image image)
		{
			Bitmap b = new Bitmap(image.Width, image.Height);
			Graphics g = Graphics.FromImage(b);
			// These are luminance weights: 0.3 R + 0.59 G + 0.11 B, each summing into all three
			// channels. For example, pure red (255,0,0) becomes grey 77.
			ColorMatrix cm = new ColorMatrix(new float[][] {
                new float[] { 0.3f, 0.3f, 0.3f, 0, 0 },
                new float[] { 0.59f, 0.59f, 0.59f, 0, 0 },
                new float[] { 0.11f, 0.11f, 0.11f, 0, 0 },
                new float[] { 0, 0, 0, 1, 0, 0 },
                new float[] { 0, 0, 0, 0, 1, 0 },
                new float[] { 0, 0, 0, 0, 0, 1 }
            });
			ImageAttributes ia = new ImageAttributes();

			ia.SetColorMatrix(cm);

			g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);
			g.Dispose();
			return b;
		}

		#endregion

		#region AddIconOfFileExt
		/// <summary>
		/// Gets the icon for a file extension and adds it to the Windows image list.
		/// Useful for treeview nodes.
		/// </summary>
		/// <param name="fileExtension">The file extension</param>
		/// <param name="destinationImageList">The destination image list, should be a small image list</param>
		/// <remarks>
		/// Remember to modify the shell15x15_icons.ico in the BrireVel.Components.WindowsImageList project if you launch a tool having an unregistered extension
		/// </remarks>
		public static void AddIconOfFileExt(string fileExtension, ImageList destinationImagelist)
		{
			Narbware.Imagelist.AddIconOfFileExt(fileExtension, destinationImagelist);
		}

		/// <summary>
		/// Gets the icon for a file extension and adds it to the Windows image list.
		/// Useful for treeview nodes.
		/// </summary>
		/// <param name="fileExtension">The file extension</param>
		/// <param name="large">The destination image list size</param>
		/// <param name="destinationImageList">The destination image list, should be an image list</param>
		/// <remarks>
		/// Remember to modify the shell15x15_icons.ico and shell32x32_icons.ico in the BrireVel.Components.WindowsImageList project 
		/// if you launch a tool having an unregistered extension
		/// </remarks>
		public static void AddIconOfFileExt(string fileExtension, bool large, ImageList destinationImagelist)
		{
			Narbware.Imagelist.AddIconOfFileExt(fileExtension, large ? Narbware.IconSize.Large : Narbware.IconSize.Small, false, false, false, destinationImagelist);
		}

		public static Image GetImageOfFileExt(string fileExtension, bool large)
		{
			ImageList imagelist = new ImageList();

			imagelist.ColorDepth = ColorDepth.Depth32Bit;

			if (large)
			{
				imagelist.ImageSize = new Size(32, 32);
			}

			AddIconOfFileExt(fileExtension, large, imagelist);

			// Index 0 exists only if AddIconOfFileExt added an image. Without the large flag the
			// list keeps its default small size.
			return imagelist.Images[0];
		}

		#endregion

		#region AddEmbeddedResource
		/// <summary>
		/// Gets an embedded resource and adds it to the Windows image list.
		/// Useful for treeview nodes.
		/// </summary>
		/// <param name="resourceName">The resource name.txtIn must be added at the root of this project as an embdedded resource</param>
		/// <param name="destinationImageList">The destination image list</param>
		/// <remarks>
		/// Remember to modify the shell15x15_icons.ico in the BrireVel.Components.WindowsImageList project if you launch a tool having an unregistered extension
		/// </remarks>
		public static void AddEmbeddedResource(string resourceName, ImageList destinationImagelist)
		{
			Narbware.Imagelist.AddEmbeddedResource(resourceName, destinationImagelist);
		}

		public static void AddFromImage(Image sourceImage, ImageList destinationImagelist)
		{
			Narbware.Imagelist.AddFromImage(sourceImage, destinationImagelist);
		}

		public static void AddFromImage(Icon sourceIcon, ImageList destinationImagelist)
		{
			Narbware.Imagelist.AddFromImage(sourceIcon, destinationImagelist);
		}

		#endregion

		#region ExtractIcon

		/// <summary>
		/// extract icon from file
		/// </summary>
		/// <param name="filePath">the file path containing the icon</param>
		/// <param name="large">extract a small or a large icon</param>
		/// <returns>an icon</returns>
		public static Icon ExtractIcon(string filePath, bool large)
		{
			return Narbware.Imagelist.ExtractIcon(filePath, large);
		}
		#endregion

		#region ExctractRtfContents
		public static string ExctractRtfContents(string rtf)
		{
			// Searching starts at index 2 so the opening "{" of "{\rtf" is skipped, and the first
			// inner group is found instead. The rtf string must not be null.
			int firstIndex = rtf.IndexOf("{", 2);
			int lastIndex = rtf.LastIndexOf("}");

			if (firstIndex != -1 && lastIndex != -1)
			{
				// The length is lastIndex - firstIndex - 1, so the character just before the last
				// "}" is dropped along with the brace itself. The result starts at the inner "{".
				return rtf.Substring(firstIndex, lastIndex - firstIndex - 1);
			}
			else
			{
				return rtf;
			}
		}
		#endregion

		#region GetRtfImageLocal
		private static void GetImagePrefix(StringBuilder rtf, RichTextBox richTextBox, Image _image)
		{
			float dpiX = 96;
			float dpiY = 96;

			int hmm2in = 2540;

			// Converts pixels to HIMETRIC (hundredths of a millimetre) at an assumed 96 dpi. A
			// 96-pixel-wide image gives 96/96*2540 = 2540 for \picw.
			int picw = (int)Math.Round((_image.Width / dpiX) * hmm2in);

			int pich = (int)Math.Round((_image.Height / dpiY) * hmm2in);

			// Goal size is in twips (1440 per inch), so the same 96-pixel image gives
			// \picwgoal1440. Both values assume 96 dpi, not the screen's real dpi.
			int picwgoal = (int)Math.Round((_image.Width / dpiX) * 1440);

			int pichgoal = (int)Math.Round((_image.Height / dpiY) * 1440);

			// \wmetafile8 tells RTF readers the hex data that follows is a Windows metafile in
			// MM_ANISOTROPIC mapping mode. It must match iType in GetRtfImage.
			rtf.Append(@"{\pict\wmetafile8");
			rtf.Append(@"\picw");
			rtf.Append(picw);
			rtf.Append(@"\pich");
			rtf.Append(pich);
			rtf.Append(@"\picwgoal");
			rtf.Append(picwgoal);
			rtf.Append(@"\pichgoal");
			rtf.Append(pichgoal);
			rtf.Append(" ");
		}

		private static void GetRtfImage(StringBuilder rtf, RichTextBox richTextBox, Image _image)
		{
			MemoryStream stream = null;
			Graphics graphics = null;

			Metafile metaFile = null;
			IntPtr hdc;
			// Mapping mode 8 is MM_ANISOTROPIC. It has to agree with the \wmetafile8 keyword
			// written by GetImagePrefix.
			int iType = 8;

			try
			{
				stream = new MemoryStream();

				using (graphics = richTextBox.CreateGraphics())
				{
					// The reference device context only sets the resolution of the new metafile.
					// The HDC is released right after the Metafile is built, before any drawing.
					hdc = graphics.GetHdc();

					metaFile = new Metafile(stream, hdc);

					graphics.ReleaseHdc(hdc);
				}

				// The image is drawn into the metafile and that Graphics is disposed before
				// GetHenhmetafile is called. The EMF is only complete once the drawing Graphics is
				// gone.
				using (graphics = Graphics.FromImage(metaFile))
				{
					graphics.DrawImage(_image, new Rectangle(0, 0, _image.Width, _image.Height));
				}

				// After this call the Metafile object no longer owns a usable image. Only the raw
				// handle is used from here on.
				IntPtr _hEmf = metaFile.GetHenhmetafile(); // invalidates mf
				// The first call passes a null buffer, so it only returns the size needed. The
				// second call fills a buffer of exactly that size.
				uint bufferSize = GdipEmfToWmfBits(_hEmf, 0, null, iType, EmfToWmfBitsFlags.EmfToWmfBitsFlagsDefault);
				byte[] buffer = new byte[bufferSize];
				GdipEmfToWmfBits(_hEmf, bufferSize, buffer, iType, EmfToWmfBitsFlags.EmfToWmfBitsFlagsDefault);
				DeleteEnhMetaFile(_hEmf);

				// Each byte becomes two uppercase hex digits, which is how RTF embeds \pict data.
				// A 1,000-byte WMF adds 2,000 characters.
				for (int x = 0; x < buffer.Length; x++)
				{
					rtf.Append(String.Format("{0:X2}", buffer[x]));
				}
			}
			finally
			{
				if (graphics != null)
				{
					graphics.Dispose();
				}
				if (metaFile != null)
				{
					metaFile.Dispose();
				}
				if (stream != null)
				{
					stream.Close();
				}
			}
		}
		#endregion

		#region GetImageRtf
		/// <summary>
		/// Builds a complete "{\pict ...}" group. The prefix, the hex body and the closing brace
		/// must be written in this order.
		/// </summary>
		public static string GetImageRtf(Image image)
		{
			using (RichTextBox richTextBox = new RichTextBox())
			{
				System.Text.StringBuilder rtf = new System.Text.StringBuilder();
				GetImagePrefix(rtf, richTextBox, image);
				GetRtfImage(rtf, richTextBox, image);
				rtf.Append("}");
				return rtf.ToString();
			}
		}
		#endregion

		#region GetTextFromRtf
		public static string GetTextFromRtf(string rtf)
		{
			using (RichTextBox richTextBox = new RichTextBox())
			{
				try
				{
					richTextBox.Rtf = rtf;
					return richTextBox.Text;
				}
				catch
				{
					return string.Empty;
				}
			}
		}
		#endregion

		#region GetRtfFromText
		public static string GetRtfFromText(string text)
		{
			// The fixed header declares code page 1252 and a single Arial font, f0, at \fs20
			// (half-points, so 10pt). The converted text is appended right after it.
			StringBuilder rtfBuilder = new StringBuilder(
"{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033\\deflangfe1033{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}\\fs20");

			rtfBuilder.Append(Utils.ConvertUnicodeTextToRtf(text));

			// CRLF pairs become RTF paragraph breaks. This runs after the Unicode conversion, so
			// it sees whatever line breaks that conversion leaves in place.
			rtfBuilder = rtfBuilder.Replace("\r\n", "\\par\n");

			rtfBuilder.Append("}");

			return rtfBuilder.ToString();
		}
		#endregion

		#region FindExecutable
		/// <summary>
		/// Finds the executable associated with the given file.
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public static string FindExecutable(string fileName)
		{
			StringBuilder returnValue = new StringBuilder(255);
			ShellLib.ShellApi.FindExecutableA(fileName, string.Empty, returnValue);
			return returnValue.ToString();
		}
		#endregion

		#region OpenFileWithSystemProcess
		public static void OpenFileWithSystemProcess(string fileName, bool edit, bool waitForExit)
		{
            try
            {
                // Blank names return without doing anything, but a null fileName throws here and
                // is rethrown by the catch below.
                if (fileName.Trim().Length == 0)
                    return;

                ProcessStartInfo pinfo = new ProcessStartInfo();

                string extension = Path.GetExtension(fileName.ToLower());

                switch (extension)
                {
                    // For these types the associated program is started directly, with a switch in
                    // front of the quoted path. Because UseShellExecute is false, the Edit verb
                    // set below has no effect.
                    case ".doc":
                    case ".vsd":
                        pinfo.FileName = FindExecutable(fileName);
                        pinfo.Arguments = " /w \"" + fileName + "\"";
                        pinfo.UseShellExecute = false;
                        break;
                    case ".pdf":
                        pinfo.FileName = FindExecutable(fileName);
                        pinfo.Arguments = " /n \"" + fileName + "\"";
                        pinfo.UseShellExecute = false;
                        break;
                    case ".mdb":
                    case ".xls":
                    case ".cs":
                    case ".vb":
                        pinfo.FileName = FindExecutable(fileName);  
                        pinfo.Arguments = " \"" + fileName + "\"";
                        pinfo.UseShellExecute = false;
                        break;
                    default:
                        // Shell execute goes through the file association, so verbs such as Edit
                        // apply here. The path is quoted so that names containing spaces survive.
                        pinfo.FileName = "\"" + fileName + "\"";
                        pinfo.UseShellExecute = true;
                        break;
                }

                if (edit)
                {
                    pinfo.Verb = "Edit";
                }

                // This checks MajorRevision (the service pack major number), not the OS major
                // version. When it passes, URLs go to explorer.exe and any verb set above is
                // discarded.
                if (Environment.OSVersion != null && Environment.OSVersion.Version != null && Environment.OSVersion.Version.MajorRevision > 7)
                {
                    if (fileName.ToLower().StartsWith("http://") || fileName.ToLower().StartsWith("https://"))
                    {
                        pinfo = new System.Diagnostics.ProcessStartInfo("explorer.exe", fileName);
                    }
                }

                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo = pinfo;
                p.Start();
                if (waitForExit)
                {
                    p.WaitForExit();
                }
            }
			catch (Exception ex)
			{
                // Known failures are matched by English message text and rethrown as
                // ApplicationException. Localised Windows messages will not match and are rethrown
                // unchanged.
                if (ex.ToString().Contains("No application is associated with the specified file for this operation"))
                {
                    throw new ApplicationException("No application is associated with the specified file for this operation");
                }
                else if (ex.ToString().Contains("Win32Exception") && ex.ToString().Contains("Application not found"))
                {
                    throw new ApplicationException("Application not found");
                }
                else if (ex.ToString().Contains("InvalidOperationException") && ex.ToString().Contains("No process is associated with this object"))
                {
                    throw new ApplicationException("No process is associated with this object");
                }
                else
				{
					throw;
				}
			}
		}
		public static void OpenFileWithSystemProcess(string fileName, bool edit)
		{
			OpenFileWithSystemProcess(fileName, edit, true);
		}

		public static void OpenFileWithSystemProcess(string fileName)
		{
			OpenFileWithSystemProcess(fileName, false);
		}

		public static void EditFileWithSystemProcess(string fileName)
		{
			try
			{
				// Opening with the Edit verb is tried first. If that fails for any reason, the
				// file is opened normally. The default waits for the process to exit.
				OpenFileWithSystemProcess(fileName, true);
			}
			catch (Exception)
			{
				OpenFileWithSystemProcess(fileName, false);
			}
		}

        public static void EditFileWithSystemProcess(string fileName, bool waitForExit)
        {
            try
            {
                OpenFileWithSystemProcess(fileName, true, waitForExit);
            }
            catch (Exception)
            {
                OpenFileWithSystemProcess(fileName, false, waitForExit);
            }
        }

		#endregion

		#region BrowseForFolder
		public static string BrowseForFolder()
		{
			return BrowseForFolder(null);
		}

		public static string BrowseForFolder(string caption)
		{
			Shell32.Shell objShell = new Shell32.Shell();

			Shell32.Folder2 folder = (Shell32.Folder2)objShell.BrowseForFolder(0, caption == null ? StringResources.GetString("Select a folder."):caption, 0);

			if (folder == null)
			{
				return null;
			}

			return folder.Self.Path;
		}
		#endregion

		#region CopyFileWithShellUI

		/// <summary>
		/// Copies a file from the source location to the destination with Windows Shell User Interface (a progress bar showing the progress of the transfer)
		/// </summary>
		/// <param name="ownerWindow"></param>
		/// <param name="caption"></param>
		/// <param name="sourceFilePath"></param>
		/// <param name="destFilePath"></param>
		public static bool CopyFileWithShellUI(IntPtr ownerWindow, string caption, string sourceFilePath, string destFilePath)
		{
			ShellLib.ShellFileOperation fileOp = new ShellLib.ShellFileOperation();
			
			string[] sourceFile = new string[1];
			string[] destinationFile = new string[1];

			sourceFile[0] = sourceFilePath;
			destinationFile[0] = destFilePath;

			fileOp.Operation = ShellLib.ShellFileOperation.FileOperations.FO_COPY;

			fileOp.OwnerWindow = ownerWindow;
			fileOp.SourceFiles = sourceFile;
			fileOp.DestFiles = destinationFile;
			fileOp.ProgressTitle = caption;

			// FOF_NOCONFIRMATION lets an existing destination be overwritten without asking.
			// FOF_SIMPLEPROGRESS shows the progress dialog without the file names.
			fileOp.OperationFlags = fileOp.OperationFlags | ShellLib.ShellFileOperation.ShellFileOperationFlags.FOF_NOCONFIRMATION | 
				ShellLib.ShellFileOperation.ShellFileOperationFlags.FOF_SIMPLEPROGRESS;

			return fileOp.DoOperation();
		}

		#endregion

		#region CheckApplicationUpdates

		public static void CheckApplicationUpdates(Form parentForm)
		{
			CheckApplicationUpdates(parentForm, false);
		}

		public static void CheckApplicationUpdates(Form parentForm, bool silent)
		{
            CheckApplicationUpdates(parentForm, BrandingManager.GetBranding().ProductUpdateBaseUrl, silent, false);
		}

		public static void CheckApplicationUpdates(Form parentForm, bool silent, bool onSeparateThread)
		{
			CheckApplicationUpdates(parentForm, BrandingManager.GetBranding().ProductUpdateBaseUrl, silent, onSeparateThread);
		}

		public static void CheckApplicationUpdates(Form parentForm, bool silent, bool onSeparateThread, bool checkOnly)
		{
			CheckApplicationUpdates(parentForm, BrandingManager.GetBranding().ProductUpdateBaseUrl, silent, onSeparateThread, checkOnly);
		}

		public static void CheckApplicationUpdates(Form parentForm, string baseUrl, bool silent, bool onSeparateThread)
		{
			// A base URL ending in .htm or .html is treated as a web page to show, not as an
			// update feed. Silent mode then does nothing at all.
			if (baseUrl != null && baseUrl != string.Empty)
			{
				if (baseUrl.ToLower().EndsWith(".htm") || baseUrl.ToLower().EndsWith(".html"))
				{
					try
					{
						if (!silent)
						{
							System.Diagnostics.Process.Start(baseUrl);
						}
					}
					catch
					{
					}
				}
				else
				{
					CheckApplicationUpdates(parentForm, baseUrl, silent, onSeparateThread, false);
				}
			}
		}

		public static void CheckApplicationUpdates(Form parentForm, string baseUrl, bool silent, bool onSeparateThread, bool checkOnly)
		{
			if (baseUrl != null && baseUrl != string.Empty)
			{
				if (baseUrl.ToLower().EndsWith(".htm") || baseUrl.ToLower().EndsWith(".html"))
				{
					try
					{
						if (!silent)
						{
							System.Diagnostics.Process.Start(baseUrl);
						}
					}
					catch
					{
					}
				}
				else
				{
					ApplicationUpdatesChecker checker = new ApplicationUpdatesChecker(parentForm, baseUrl, silent, onSeparateThread, checkOnly);
					checker.Check();
				}
			}
		}

		#endregion

		#region DownloadLatestVersion
		public static void DownloadLatestVersion()
		{
			DownloadLatestVersion(false);
		}

		public static void DownloadLatestVersion(bool onSeparateThread)
		{
			DownloadLatestVersion(BrandingManager.GetBranding().ProductUpdateBaseUrl, onSeparateThread);
		}

		public static void DownloadLatestVersion(string baseUrl, bool onSeparateThread)
		{
			ApplicationUpdatesChecker checker = new ApplicationUpdatesChecker(Form.ActiveForm, baseUrl, false, onSeparateThread, false);
			checker.DownloadLatestVersion();
		}
		#endregion

		#region  MailTo
		/// <summary>
		/// Opens default mail application with prefilled email
		/// </summary>
		/// <param name="to">To address</param>
		/// <param name="cc">CC property</param>
		/// <param name="bcc">BCC property</param>
		/// <param name="subject">Subject property</param>
		/// <param name="bodyLines">Body property, represented as strings of lines</param>
		public static void MailTo(string to, string cc, string bcc, string subject, string[] bodyLines)
		{
			//building mailto
			string mailto = string.Format("mailto:{0}?", to.Trim());
			// The query is assembled by hand. cc and bcc are added as they are, the subject and body
			// URL encoded, and "&" only goes between parameters that are actually present.
			if (cc.Trim() != string.Empty) mailto += string.Format("cc={0}", cc.Trim());
			if (bcc.Trim() != string.Empty)
			{
				if (cc.Trim() != string.Empty) mailto += "&";
				mailto += string.Format("bcc={0}", bcc.Trim());
			}

			if ((cc.Trim() != string.Empty) || (bcc.Trim() != string.Empty)) mailto += "&";
			mailto += string.Format("subject={0}", Uri.EscapeDataString(subject.Trim()));

			//adding body lines if any
			if ((bodyLines != null) && (bodyLines.Length > 0))
			{
				mailto += "&body=";
				for (int i = 0; i < bodyLines.Length; i++)
				{
					mailto += Uri.EscapeDataString(bodyLines[i]);
					// Lines are joined with an encoded CRLF. No separator follows the last line.
					if (i < (bodyLines.Length - 1)) mailto += "%0D%0A";
				}
			}

			//Process start info
			ProcessStartInfo processStartInfo = new ProcessStartInfo();
			processStartInfo.FileName = mailto;
			processStartInfo.UseShellExecute = true;

			//actually process
			Process process = new Process();
			process.StartInfo = processStartInfo;
			process.Start();
		}
		#endregion

		#region FlushMemory
		public static void FlushMemory()
		{
			FlushMemory(false);
		}

		private static int _flushMemoryCount = 1;
		private static int _flushMemoryPeriodicity = 20;//very 20 calls the original method FlushMemory() will be called

		public static void FlushMemory(bool periodic)
		{
			if (periodic)
			{
				// With periodic set, only every 20th call really collects. The counter resets to 1
				// at the point where a collection happens.
				if ((_flushMemoryCount % _flushMemoryPeriodicity) != 0)
				{
					_flushMemoryCount++;
					return;
				}
				else
				{
					_flushMemoryCount = 1;
				}
			}

			GC.Collect();
			GC.WaitForPendingFinalizers();

			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
		}
		#endregion

		#region Ngen/UnNgen

		public static void Ngen(string filesText)
		{
			// Ngen first removes any existing native images, then generates them again. UnNgen
			// does only the removal step.
			InternalNgen(filesText, false);
			InternalNgen(filesText, true);
		}

		public static void UnNgen(string filesText)
		{
			InternalNgen(filesText, false);
		}

		private static void InternalNgen(string filesText, bool enable)
		{
			FileInfo info = new FileInfo(Application.ExecutablePath);
			string currentFolder = info.DirectoryName;

			// ngen.exe is found in the folder of the runtime's mscorlib, so it matches the CLR
			// version that is running.
			string ngenFullPath = string.Format("{0}\\ngen.exe", (new FileInfo(Assembly.GetAssembly(typeof(System.String)).Location)).DirectoryName);

			// Entries are split on "\n", and each is trimmed before use, which also removes a
			// "\r". Each entry is a file name relative to the executable's folder.
			string[] files = filesText.Split("\n".ToCharArray());
			foreach (string file in files)
			{
				if (file.Trim() == string.Empty)
				{
					continue;
				}

				string filename = string.Format("{0}\\{1}", currentFolder, file.Trim());
				string arguments = string.Empty;

				if (enable)
				{
					arguments = string.Format(" \"{0}\"", filename);
				}
				else
				{
					arguments = string.Format(" /delete \"{0}\"", filename);
				}

				ProcessStartInfo startInfo = new ProcessStartInfo();
				startInfo.FileName = ngenFullPath;
				startInfo.Arguments = arguments;
				startInfo.CreateNoWindow = true;
				startInfo.UseShellExecute = true;
				startInfo.WindowStyle = ProcessWindowStyle.Hidden;
				Process ngenProcess = new Process();
				ngenProcess.StartInfo = startInfo;
				ngenProcess.Start();
				// Each ngen run is awaited before the next one starts, so the calls never overlap.
				ngenProcess.WaitForExit();
			}
		}

		#endregion

		#region GetAllDiskNetworkShares

		/// <summary>
		/// returns all disk network shares
		/// </summary>
		/// <returns></returns>
		public static Share[] GetAllDiskNetworkShares()
		{
			return GetAllDiskNetworkShares(null);
		}

		/// <summary>
		/// returns all disk network shares
		/// </summary>
		/// <returns></returns>
		public static Share[] GetAllDiskNetworkShares(List<string> onlyServers)
		{
			ArrayList shareArray = new ArrayList();

			Servers domainServers = new Servers(ServerType.DomainEnum);

			foreach (string domain in domainServers)
			{
				Servers allServers = new Servers(ServerType.Workstation | ServerType.Server | ServerType.Windows);
				allServers.DomainName = domain;

				foreach (string server in allServers)
				{
					if (onlyServers != null && onlyServers.Count > 0)
					{
						// Server names are compared without regard to case. A match can never be
						// null, so default(string) only means "not found".
						if (onlyServers.Find(delegate(string s) { return s.ToUpper() == server.ToUpper(); }) == default(string))
						{
							continue;
						}
					}

					ShareCollection shares = new ShareCollection(server);

					foreach (Share share in shares)
					{
						// Only disk shares are kept. Printer, IPC and other share types are
						// skipped.
						if (share.ShareType == ShareType.Disk)
						{
							shareArray.Add(share);
						}
					}
				}
			}

			return (Share[])shareArray.ToArray(typeof(Share));
		}

		#endregion

		#region DownloadFile

		public static void DownloadFile(string fileUrl, string filePath)
		{
			DownloadFile(fileUrl, filePath, null);
		}

		public static void DownloadFile(string fileUrl, string filePath, string proxyUrl)
		{
			DownloadFile(fileUrl, filePath, proxyUrl, null, null);
		}

		public static void DownloadFile(string fileUrl, string filePath, string proxyUrl, string loginUserName, string loginPassword)
		{
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(fileUrl);

				if (loginUserName != null && loginUserName != "")
				{
					request.Credentials = new System.Net.NetworkCredential(loginUserName, loginPassword);
				}
				else
				{
					//This sounds a bit odd, but this'll apply the proper credentials when the proxy is on an internal network.
					request.Credentials = System.Net.CredentialCache.DefaultCredentials;
				}

				if (proxyUrl != null && proxyUrl != string.Empty)
				{
					request.Proxy = new System.Net.WebProxy(proxyUrl);
				}
				else
				{
					request.Proxy = System.Net.WebProxy.GetDefaultProxy();
				}

				//get a hold of the response, and open the underlying stream
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				using (Stream sourceStream = response.GetResponseStream())
				{
					//move the contents over using a chunk-wise transfer method
					byte[] readBuffer = new byte[4096];
					using (FileStream outputStream = File.Open(filePath, FileMode.Create, FileAccess.Write))
					{
						// The response is copied to the file in 4 KB chunks until Read returns 0. File
						// mode Create overwrites any existing file.
						int bytesRead = sourceStream.Read(readBuffer, 0, 4096);
						while (bytesRead > 0)
						{
							outputStream.Write(readBuffer, 0, bytesRead);
							bytesRead = sourceStream.Read(readBuffer, 0, 4096);
						}

						outputStream.Close();
					}
					response.Close();
				}
			}
			catch (Exception ex)
			{
				// Every failure, including a bad URL, credentials, proxy or file access, is
				// wrapped in a single exception. The original stays as InnerException.
				throw new Exception("DownloadFile failed.", ex);
			}
		}
		#endregion

		#region EnableLaunchOnWindowsStartup
		public static void EnableLaunchOnWindowsStartup()
		{
			string productName = BrandingManager.GetBranding().ProductName;

			EnableLaunchOnWindowsStartup(productName);
		}

		public static void EnableLaunchOnWindowsStartup(string applicationName)
		{
			//we need the running path of the launchpad to enable/disable starting it at windows startup
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
				key.SetValue(applicationName, Application.ExecutablePath);
		}


		public static void EnableLaunchOnWindowsStartup(string applicationName, string filePath)
		{
			//we need the running path of the launchpad to enable/disable starting it at windows startup
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
				key.SetValue(applicationName, filePath);
		}
		#endregion

		#region DisableLaunchOnWindowsStartup

		public static void DisableLaunchOnWindowsStartup()
		{
			string productName = BrandingManager.GetBranding().ProductName;
			DisableLaunchOnWindowsStartup(productName);
		}

		public static void DisableLaunchOnWindowsStartup(string applicationName)
		{
			// Passing false means a missing value is not an error.
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
				key.DeleteValue(applicationName, false);
		}
		#endregion

		#region IsLaunchOnWindowsStartupEnabled
		public static bool IsLaunchOnWindowsStartupEnabled()
		{
			string productName = BrandingManager.GetBranding().ProductName;

			return IsLaunchOnWindowsStartupEnabled(productName);
		}

		public static bool IsLaunchOnWindowsStartupEnabled(string applicationName)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true))
			{
				if (key.GetValue(applicationName) == null)
				{
					return false;
				}

				return true;
			}
		}
		#endregion

		#region GetIEMajorVersion

		/// <summary>
		/// Get Internet Explorer Major Version
		/// </summary>
		/// <returns>Internet Explorer Major Version</returns>
		public static int GetIEMajorVersion()
		{
			try
			{
				string shdocvwPath = Environment.SystemDirectory + "\\shdocvw.dll";
				if (File.Exists(shdocvwPath))
				{
					FileVersionInfo info = FileVersionInfo.GetVersionInfo(shdocvwPath);
					return info.FileMajorPart;
				}
			}
			catch {}
			return -1;
		}
		#endregion

		#region PlaySound
		public static void PlaySound(string fileName)
		{
			PlaySound(fileName, false);
		}

		/// <summary>
		/// plays a sound
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="throwOnError"></param>
		public static void PlaySound(string fileName, bool throwOnError)
		{
			int errorCode = 0;
			bool returnValue = false;

			try
			{
				// SND_ASYNC returns as soon as playback starts. The return value only reports
				// whether the sound could be started.
				returnValue = PlaySound(fileName, System.IntPtr.Zero, SoundFlags.SND_ASYNC | SoundFlags.SND_FILENAME);
			}
			catch
			{
				// The last Win32 error is only read if the call threw. A call that returns false
				// goes to the check below instead.
				errorCode = Marshal.GetLastWin32Error();

				if (throwOnError && errorCode != 0)
				{
					throw new Exception("PlaySound() failed. Error: " + errorCode.ToString());
				}
			}

			// If these fail, the system will use the Windows _Default sound. 
			if (throwOnError && !returnValue)
			{
				throw new Exception("Unable to find the specified sound file or the Windows default sound file!");
			}
		}
		#endregion

		#region CatchExceptions
		public static bool CatchExceptions
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region GetChmHelpFile
		public static string GetChmHelpFile()
		{
			CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
			// The help file is looked for under a folder named after the UI culture, such as
			// "fr-FR". The en-US copy is the fallback, and its existence is not checked.
			string chmPath = string.Format("{0}\\{1}\\{2}", Application.StartupPath, ci.Name, "help.chm");

			if (!File.Exists(chmPath))
			{
				chmPath = string.Format("{0}\\{1}\\{2}", Application.StartupPath, "en-US", "help.chm");
			}

			return chmPath;
		}
		#endregion

		#region ShowChmHelpForNavigator

		public static void ShowChmHelpForNavigator(object parameter)
		{
			// An HTML help page in the branding subfolder takes priority. The CHM topic is used
			// only when the subfolder is empty or the page is missing.
			if (BrandingManager.GetBranding().HtmlHelpsSubfolder != string.Empty)
			{
				string helpHtmPath = Application.StartupPath + "\\" + BrandingManager.GetBranding().HtmlHelpsSubfolder + "\\" + parameter;

				if (File.Exists(helpHtmPath))
				{
					OpenFileWithSystemProcess(helpHtmPath);
					return;
				}
			}

			Help.ShowHelp(Form.ActiveForm, GetChmHelpFile(), HelpNavigator.Topic, parameter);
		}

		public static void ShowHelp()
		{
			if (BrandingManager.GetBranding().HtmlHelpsSubfolder != string.Empty)
			{
				string helpHtmPath = Application.StartupPath + "\\" + BrandingManager.GetBranding().HtmlHelpsSubfolder + "\\index.html";

				if (File.Exists(helpHtmPath))
				{
					OpenFileWithSystemProcess(helpHtmPath);
					return;
				}
			}

			Help.ShowHelp(Form.ActiveForm, GetChmHelpFile(), HelpNavigator.Topic, null);
		}
		#endregion

		#region AddFirewallException

		public static void AddFirewallException(string installDir, string productShortExe, string productName)
		{
			try
			{
				string productPath = System.IO.Path.Combine(installDir, productShortExe);

				// The rule name is stripped of spaces and batch metacharacters, because it is
				// written unquoted into a .bat command line.
				string argument = string.Format("ValvovoFw.exe /action:i  /name:{0}  /image:\"{1}\"", GetFirewallRuleName(productName), productPath);

				string batchFile = System.IO.Path.Combine(installDir, "installFw.bat");
				Utils.SaveStringToFile(batchFile, argument);

				// This waits for the batch file to exit so it can be deleted afterwards. Any
				// failure is silently ignored.
				OpenFileWithSystemProcess(batchFile, false, true);

				System.IO.File.Delete(batchFile);
			}
			catch
			{
			}
		}
		
		public static void RemoveFirewallException(string installDir, string productName)
		{
			try
			{
				string argument = string.Format("ValvovoFw.exe /action:u  /name:{0}", GetFirewallRuleName(productName));

				string batchFile = System.IO.Path.Combine(installDir, "uninstallFw.bat");
				Utils.SaveStringToFile(batchFile, argument);

				OpenFileWithSystemProcess(batchFile, false, true);

				System.IO.File.Delete(batchFile);
			}
			catch
			{
			}
		}

		private static string GetFirewallRuleName(string productName)
		{
			StringBuilder ruleName = new StringBuilder();
			foreach (char ch in productName.Replace(" ", ""))
			{
				// Removes characters that cmd.exe treats specially. For example, "A & B (x)"
				// becomes "ABx".
				if ("&|<>^%\"()".IndexOf(ch) < 0)
				{
					ruleName.Append(ch);
				}
			}
			return ruleName.ToString();
		}
		#endregion

		#region GetAllControls

		public static Control[] GetAllControls(Control control)
		{
			Hashtable hash = new Hashtable();
			GetAllControls(control, hash);
			ArrayList list = new ArrayList(hash.Values);
			return (Control[])list.ToArray(typeof(Control));
		}

		/// <summary>
		/// gets all controls in a hashtable, using reference as its key
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		public static Hashtable GetAllControlsHashtable(Control control)
		{
			Hashtable hash = new Hashtable();
			GetAllControls(control, hash);
			return hash;
		}

		public static void GetAllControls(Control control, Hashtable hash)
		{
			foreach (Control c in control.Controls)
			{
				// The control itself is used as the key, so a duplicate control would throw. The
				// root control is not included, only its descendants.
				hash.Add(c, c);
				GetAllControls(c, hash);
			}
		}
		#endregion

		#region SetDateTimePickersFormat

		public static void SetDateTimePickersFormat(Control control)
		{
			foreach (Control c in GetAllControls(control))
			{
				DateTimePicker dtp = c as DateTimePicker;
				if (dtp != null)
				{
					dtp.CustomFormat = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;
					dtp.Format = DateTimePickerFormat.Custom;
				}
			}
		}
		#endregion

		#region SetEditableControlsCustomBackColor

		public static void SetEditableControlsCustomBackColor(Control parent)
		{
			// int.MinValue means "no colour set". The branding value is a signed ARGB integer, and
			// a non-numeric value throws.
			int argbValue = int.MinValue;

			if (BrandingManager.GetBranding().GetCustomProperty("EDITABLE_CONTROLS_BACKCOLOR") != string.Empty)
			{
				argbValue = Convert.ToInt32(BrandingManager.GetBranding().GetCustomProperty("EDITABLE_CONTROLS_BACKCOLOR"));
			}

			if (argbValue != int.MinValue)
			{
				foreach (Control c in UtilsForms.GetAllControls(parent))
				{
					if (c is System.Windows.Forms.TextBoxBase || c is System.Windows.Forms.ComboBox || c is System.Windows.Forms.DateTimePicker
						|| c.GetType().Name == "Janus.Windows.EditControls.UIComboBox" || c.GetType().Name == "Janus.Windows.CalendarCombo.CalendarCombo")
					{
						c.BackColor = Color.FromArgb(argbValue);
					}
				}
			}
		}
		#endregion

		#region GetAllStringResources
		/// <summary>
		/// all the string resources from all the assemblies in the application folder
		/// </summary>
		public static Hashtable GetAllStringResources()
		{
			Hashtable resources = new Hashtable();

			string[] allAssemblies = Directory.GetFiles(Application.StartupPath);
			foreach (string assemblyFilePath in allAssemblies)
			{
				if (!assemblyFilePath.ToLower().EndsWith(".dll"))
				{
					continue;
				}

				try
				{
					Assembly asm = System.Reflection.Assembly.LoadFrom(assemblyFilePath);
					// The resource base name is taken from the lower-cased file name, so it only
					// matches assemblies whose resource namespace uses that same lower-case form.
					ResourceManager rm = new ResourceManager(Path.GetFileNameWithoutExtension(assemblyFilePath).ToLower() + ".Resources.StringResources", asm);//StringResources

					ResourceSet resSet = rm.GetResourceSet(CultureInfo.CurrentCulture, true, true);

					foreach (DictionaryEntry entry in resSet)
					{
						if (entry.Key == null || !(entry.Key is string) || !(entry.Value is string))
						{
							continue;
						}

						// Later assemblies overwrite earlier ones when keys repeat. Assemblies
						// that fail to load or have no resources are skipped.
						resources[entry.Key] = entry.Value;
					}
				}
				catch
				{
				}
			}

			return resources;
		}
		#endregion

		#region IsMouseOverControl

		/// <summary>
		/// checks if mouse is over control
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		public static bool IsMouseOverControl(Control control)
		{
			if (control != null && !control.IsDisposed)
			{
				Point ControlP = control.PointToClient(Control.MousePosition);
				// Comparisons are strict, so a pointer on the control's edge (X or Y equal to 0)
				// does not count as over it.
				if (ControlP.X > 0 && ControlP.Y > 0 && ControlP.X < control.Width && ControlP.Y < control.Height)
				{
					return true;
				}
			}

			return false;
		}
		#endregion

		#region IsMySQLServerInstalled

		public static string[] MySQLServiceNames = new string[] { "mysql", "mysqld", "mysql50", "mysql51" };

		public static bool IsMySQLServerInstalled()
		{
			try
			{
				List<string> serviceNames = new List<string>(MySQLServiceNames);
				ServiceController[] services = ServiceController.GetServices(".");

				foreach (ServiceController scTemp in services)
				{
					// This needs an exact, case-insensitive match of a service name. Stop and
					// start use Contains, so they also catch names such as "mysql57".
					if (serviceNames.Contains(scTemp.ServiceName.ToLower()))
					{
						return true;
					}
				}
			}
			catch
			{ 
			}

			// This is a fallback WMI query for an installed MySQL Server product. It runs when no
			// matching service is found, and its errors are not caught.
			string QueryString = "SELECT Name FROM Win32_Product WHERE Name LIKE 'MySQL Server%'";
			ManagementObjectSearcher objectSearch = new ManagementObjectSearcher(QueryString);
			ManagementObjectCollection objectList = objectSearch.Get();
			
			return (objectList.Count > 0);
		}
		#endregion

		#region StopMySQLServices
		public static void StopMySQLServer()
		{
            List<string> serviceNames = new List<string>(MySQLServiceNames);
            ServiceController[] services = ServiceController.GetServices(".");

            foreach (ServiceController scTemp in services)
            {
                foreach (string n in serviceNames)
                {
                    if (scTemp.ServiceName.ToLower().Contains(n.ToLower()))
                    {
                        if (scTemp.Status == ServiceControllerStatus.Running)
                        {
                            scTemp.Stop();
                        }
                    }
                }              
            }
		}

		public static void StartMySQLServer()
		{
            List<string> serviceNames = new List<string>(MySQLServiceNames);
            ServiceController[] services = ServiceController.GetServices(".");

            foreach (ServiceController scTemp in services)
            {
                foreach (string n in serviceNames)
                {
                    if (scTemp.ServiceName.ToLower().Contains(n.ToLower()))
                    {
                        if (scTemp.Status == ServiceControllerStatus.Stopped)
                        {
                            scTemp.Start();
                        }
                    }
                }
            }
		}
		#endregion

		#region SendSMS

		public static bool SendSMS(string phoneSerial, string number, string message)
		{
			try
			{
				string executablePath = Path.Combine(Application.StartupPath, "BrireVel.Connector.Nokia.exe");
				System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
				processStartInfo.FileName = executablePath;

				// Embedded double quotes in the message are escaped with a backslash so they stay
				// inside the quoted argument. A null message is sent as empty text.
				processStartInfo.Arguments = string.Format(" -sendsms {0} {1} \"{2}\"", phoneSerial, number, (message ?? string.Empty).Replace("\"", "\\\""));
				
				processStartInfo.UseShellExecute = true;
				System.Diagnostics.Process process = new System.Diagnostics.Process();
				process.StartInfo = processStartInfo;
				process.Start();
				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region PlayNotifyingSound
		public static void PlayNotifyingSound()
		{
			if (SettingsManager.Instance["PlaySoundOnNotifying"] != null && string.Compare(SettingsManager.Instance["PlaySoundOnNotifying"], "True") == 0)
			{
				try
				{
					string notifyingSoundFile = Application.StartupPath + "\\notification.wav";

					if (SettingsManager.Instance["AudioFileToBePlayedOnNotifying"] != null)
					{
						if (File.Exists(SettingsManager.Instance["AudioFileToBePlayedOnNotifying"]))
						{
							notifyingSoundFile = SettingsManager.Instance["AudioFileToBePlayedOnNotifying"];
						}
					}

					PlaySound(notifyingSoundFile);
				}
				catch (Exception ex)
				{
					ErrorBox.Show(ex);
				}
			}
		}
		#endregion

		#region IsFontInstalled

		/// <summary>
		/// tests if a font is installed
		/// </summary>
		/// <param name="fontName"></param>
		/// <returns></returns>
		public static bool IsFontInstalled(string fontName)
		{
			try
			{
				using (System.Drawing.Font fontTester = new System.Drawing.Font(fontName, 8))
				{
					// GDI+ substitutes a fallback font for unknown names, so the font counts as
					// installed only if the returned name matches the requested one.
					return string.Compare(fontName, fontTester.Name, StringComparison.InvariantCultureIgnoreCase) == 0;
				}
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region InstallFontUntilReboot

		[DllImport("gdi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern int AddFontResource([System.Runtime.InteropServices.In, MarshalAs(UnmanagedType.LPWStr)] string lpFileName);

		public static bool InstallFontUntilReboot(string fontFilePath)
		{
			int retValue = -1;
			int lastWin32Error = 0;

			retValue = AddFontResource(fontFilePath);
			lastWin32Error = Marshal.GetLastWin32Error();

			// The last error counts only when no font was added. Otherwise a non-zero return
			// value, the number of fonts added, means success. The font stays until reboot or
			// until it is removed.
			if (retValue == 0 && lastWin32Error != 0)
			{
				return false;
			}

			if (retValue != 0)
			{
				return true;
			}

			return false;
		}
		#endregion

		#region GetInternetExplorerVersion

		public static Version GetInternetExplorerVersion()
		{
			try
			{
				using (WebBrowser webBrowser = new WebBrowser())
					return webBrowser.Version;
			}
			catch
			{
			}

			// If the WebBrowser control cannot be created, version 8.0 is assumed.
			return new Version(8, 0);
		}
		#endregion

		#region EnablePM4UI

		private static bool _enablePM4UI;

		/// <summary>
		/// true if PM4's style of UI is enabled
		/// </summary>
		public static bool EnablePM4UI
		{
			get
			{
				// Being in the side bar UI forces this flag to true, whatever value was last set.
				if (IsInPM4SideBarUI)
				{
					return true;
				}

				return _enablePM4UI;
			}
			set
			{
				_enablePM4UI = value;
			}
		}
		#endregion

		#region IsInPM4SideBarUI

		private static bool _isInPM4SideBarUI;

		/// <summary>
		/// true if we are already in side bar ui
		/// </summary>
		public static bool IsInPM4SideBarUI
		{
			get
			{
				return _isInPM4SideBarUI;
			}
			set
			{
				_isInPM4SideBarUI = value;
			}
		}
		#endregion

		#endregion

		#region PlaySound APIs

		[DllImport("winmm.dll", SetLastError = true)]
		private static extern bool PlaySound(string pszSound,
						  IntPtr hMod, SoundFlags sf);

		#endregion

		#region Icon - Image

		[StructLayout(LayoutKind.Sequential)]
		public struct ICONINFO
		{
			public bool fIcon;
			public int xHotspot;
			public int yHotspot;
			public IntPtr hbmMask;
			public IntPtr hbmColor;
		}

		[DllImport("user32.dll")]
		private static extern bool GetIconInfo(IntPtr hIcon, out ICONINFO piconinfo);

		[DllImport("gdi32.dll", SetLastError = true)]
		private static extern bool DeleteObject(IntPtr hObject);

		#endregion

		#region Metafile APIs

		[DllImport("gdiplus.dll")]
		private static extern uint GdipEmfToWmfBits(IntPtr _hEmf, uint _bufferSize, byte[] _buffer, int _mappingMode, EmfToWmfBitsFlags _flags);

		[DllImport("gdi32.dll")]
		private static extern bool DeleteEnhMetaFile(IntPtr hemf);

		#endregion

		#region Memory APIs

		[DllImport("kernel32.dll")]
		private static extern int SetProcessWorkingSetSize(IntPtr process, int minimumWorkingSetSize, int maximumWorkingSetSize);

		#endregion

		#region Window APIs

		[DllImport("user32.dll")]
		public static extern bool LockWindowUpdate(IntPtr hWndLock);

		#endregion
    }

	#endregion
}
