/*
 * Plain-text merge target that reuses all merge logic from TextMailMergeTargetBase and inserts
 * text without conversion.
 */
namespace BrireVel.Common.MailMerge
{
	public class TextMailMergeTarget : TextMailMergeTargetBase
	{

		#region Constructors
		public TextMailMergeTarget() 
		{
		}

		public TextMailMergeTarget(string source)
			: base(source)
		{
		}

		#endregion

		#region MailMergeTargetBase Overrides
		protected override string ConvertToNativeFormat(string text)
		{
			// Plain text needs no escaping, unlike the RTF target, which escapes double braces.
			return text;
		}

		#endregion
	}
}
