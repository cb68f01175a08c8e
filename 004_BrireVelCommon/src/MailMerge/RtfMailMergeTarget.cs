using System;
using System.Text;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BrireVel.Common.MailMerge
{
	public class RtfMailMergeTarget : TextMailMergeTargetBase
	{
		#region Constructors
		public RtfMailMergeTarget() 
		{
		}

		public RtfMailMergeTarget(string source)
			: base(source)
		{
		}

		#endregion

		#region Implementation
		string ReverseString(string InputStr)
		{
			char[] TempArr = InputStr.ToCharArray();

			for (int i = 0, j = InputStr.Length - 1; i < j; i++, j--)
			{
				TempArr[i] ^= TempArr[j];
				TempArr[j] ^= TempArr[i];
				TempArr[i] ^= TempArr[j];
			}
			return new string(TempArr);
		}

		protected override string ConvertToNativeFormat(string text)
		{
			StringBuilder textBuilder = new StringBuilder(text);
			// Doubled braces are escaped so RTF does not read them as groups, e.g. "{{Name}}"
			// becomes "\{\{Name\}\}".
			textBuilder.Replace("{{", @"\{\{");
			textBuilder.Replace("}}", @"\}\}");
			return textBuilder.ToString();
		}

		protected override string BuildReplacer(string format, object value)
		{
			// The outer braces are stripped so the fragment's content is nested into the host
			// document instead of forming a separate group.
			if ( format != null && format == "Rtf" && value is System.Byte[] )
			{
				try
				{
					string rtfEntry = System.Text.Encoding.ASCII.GetString((byte[])value);
					int openingBracePos = rtfEntry.IndexOf("{");
					int closeBracePos = rtfEntry.LastIndexOf("}");
					if ( openingBracePos >= 0 && closeBracePos > openingBracePos )
					{
						// The leading space ends any RTF control word that comes just before the
						// insertion point.
						return " " + rtfEntry.Substring(openingBracePos + 1, closeBracePos - openingBracePos - 1);
					}
					return string.Empty;
				}
				catch {}
				return string.Empty;
			}
			// special case that deals with images
			// Image(100) or Image(300,200) means 
			else if (format != null && format.Trim().StartsWith("Image") && value is System.Byte[])
			{
				try
				{
					// cut the widht and the height
					int width = 100;
					// -1 marks a missing height and selects the width-only resize below.
					int height = -1;

					string stringRightPart = format.Trim().Trim("Image".ToCharArray()).Trim().TrimStart("(".ToCharArray()).TrimEnd(")".ToCharArray()).Trim();
					string[] parts = stringRightPart.Split(",".ToCharArray());

					try
					{
						width = Convert.ToInt32(parts[0]);
					}
					catch {}

					try
					{
						height = Convert.ToInt32(parts[1]);
					}
					catch {}

					if (value is System.Byte[])
					{
						Image img = null;
						Image changedImage = null;

						try
						{
							img = Utils.GetImageFromBuffer((byte[])value);

							// Images 2 pixels wide or high or smaller produce nothing.
							if (img.Width > 2 && img.Height > 2)
							{
								// if we need something different, we simply need to re-draw the image with the requested width 
								if (height != -1 && (width != img.Width || height != img.Height))
								{
									// resize
									changedImage = Utils.ResizeBitmap((Bitmap)img, width, height, false);
								}
								else if (width != img.Width)
								{
									// resize normal
									changedImage = Utils.ResizeBitmap(img, width);
								}

								if (changedImage != null)
								{
									return " " + UtilsForms.GetImageRtf(changedImage);
								}
								else
								{
									return " " + UtilsForms.GetImageRtf(img);
								}
							}
						}
						catch {}
						finally
						{
							// Images are queued for later disposal instead of being disposed here,
							// since the returned RTF was built from them.
							if (img != null)
							{
								ObjectDisposer.AddObject(img);
							}
							if (changedImage != null)
							{
								ObjectDisposer.AddObject(changedImage);
							}
						}
					}
					return string.Empty;
				}
				catch { return string.Empty; }
			}
			else if (value.GetType() == typeof(string))
			{
				// all ansi codes format will be converted into RTF unicode characters
				value = Utils.ConvertUnicodeTextToRtf((string)value);
				return " " + base.BuildReplacer(format, value);
			}
			else if (value is DateTime)
			{
				// Dates skip the leading space that strings get.
				return Utils.ConvertUnicodeTextToRtf(((DateTime)value).ToString(format));
			}
			return base.BuildReplacer(format, value);
		}
		#endregion

		#region TextMailMergeTargetBase overrides
		protected override string GetListReplacerRegExString()
		{
			// the template will look something like this:
			// {{Commands[""Text"",""Criteria"",""RtrunType"",""Returning""]}}
			// the regular expression needs to be in the format described here: 
			// {{Commands[""Text"",""Criteria"",""RtrunType"",""Returning""]}} 
			return @"\\{{\\{{{0}\[""[a-z0-9.,\w{{}}()-:]*""\]\\}}\\}}";
		}

		protected override string GetResourceReplacerRegExString()
		{
			return @"\\{\\{Res,.*?\\}\\}";
		}

		protected override string GetSimpleListReplacerRegExString()
		{
			return @"{0}\[""[a-z0-9.,\w{{}}()-:]*""\]";
		}

		protected override void AppendTextToSource(string text)
		{
			// find the last } in the source
			// remember all replacements are already commited
			int pos = -1;
			// The new text goes before the last closing brace, so it stays inside the RTF document
			// group.
			for (int i = _source.Length - 1; i >= 0; i--)
			{
				if (_source[i] == '}')
				{
					pos = i;
					break;
				}
			}
			// now we can insert the text just before this caracter
			if (pos > 0)
			{
				_source.Insert(pos, text);
			}
			else
			{
				_source.Append(text);
			}
		}
		#endregion

		#region TextMailMergeTargetBase overrides

		public override void WriteParameters(MailMergeParameter[] parameters)
		{
			// \v ... \v0 marks the parameter block as hidden text in the document.
			string dat = string.Format(@"\v {0} \v0", BuildParametersString(parameters));

			// first remove all previous parameter settings
			RemoveMailMergeTemplateFromSource();

			// now append the parameters string
			AppendTextToSource(dat);
		}

		protected override string SourceText
		{
			get 
			{
				// Parsing the RTF in a RichTextBox returns only the visible characters, without
				// control words.
				using (RichTextBox txt = new RichTextBox())
				{
					txt.Rtf = _source.ToString();
					return txt.Text;
				}
			}
		}
		#endregion
	}
}
