using System;

namespace BrireVel.Common.MailMerge
{
	/// <summary>
	/// Describes here the difference for each custom format
	/// ------------------------------
	/// String parsers:
	///		- L*: cuts the string to its first * characters
	/// </summary>
	public sealed class MailMergeStringFormatProvider : IFormatProvider, ICustomFormatter
	{
		public MailMergeStringFormatProvider()
		{
		}

		#region IFormatProvider Members
		public object GetFormat(Type formatType)
		{
			if ( typeof(ICustomFormatter).Equals(formatType) )
				return this;
			else
				return null;
		}
		#endregion

		#region ICustomFormatter Members
		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			// throw exceptions outside the scope of this custom formatter 
			if ( arg == null)
				throw new ArgumentNullException("arg");

			// Only strings take the L format; "L5" on "abcdefgh" gives "abcde", and a text no
			// longer than the length is returned whole.
			if ( format != null && arg is String)
			{
				string operation = format.Trim().ToLower();
				if ( operation.StartsWith("l") )
				{
					// A format with no number after the L fails to convert, and the text then goes
					// through the normal formatting below.
					operation = operation.TrimStart("l".ToCharArray());
					try
					{
						int value = Convert.ToInt32(operation);
						if ( value < ((string)arg).Length )
						{
							return ((string)arg).Substring(0, value);
						}
					}
					catch {}
				}
			}

			// Any other value uses its own formatting, passing the format string on unchanged.
			if ( arg is IFormattable )
				return ((IFormattable)arg).ToString( format, formatProvider );
			else
				return arg.ToString();
		}
		#endregion
	}
}
