/*
 * Kinds of list a mail-merge parameter can refer to.
 */
namespace BrireVel.Common.MailMerge
{
	public enum MailMergeListType
	{
		None,
		Collection,
		SubCollection
	}
}
