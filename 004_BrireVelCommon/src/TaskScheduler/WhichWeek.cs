/*
 * Selects which week of the month a monthly day-of-week schedule runs in.
 */
namespace BrireVel.Common.TaskScheduler
{
	/// <summary>
	/// Values run from 1 to 5 with no zero member, so default(WhichWeek) is 0 and matches no name.
	/// </summary>
	public enum WhichWeek : short
	{
		/// <summary>
		/// Run on the first week of the month (the first 7 days of the month).
		/// </summary>
		FirstWeek = 1,
		/// <summary>
		/// Run on the second week of the month (the second 7 days of the month).
		/// </summary>
		SecondWeek = 2,
		/// <summary>
		/// Run on the third week of the month.
		/// </summary>
		ThirdWeek = 3,
		/// <summary>
		/// Run on the fourth week of the month.
		/// </summary>
		FourthWeek = 4,
		/// <summary>
		/// Run on the last week of the month. Not all months have a fifth week.
		/// </summary>
		LastWeek = 5
	}
}
