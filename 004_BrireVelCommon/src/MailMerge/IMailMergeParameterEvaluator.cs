/*
 * Contract for resolving mail-merge parameters and turning objects and field names into text, with
 * a row limit.
 */
using System;

namespace BrireVel.Common.MailMerge
{
	public interface IMailMergeParameterEvaluator : IDisposable
	{
		void Evaluate(MailMergeParameter parameter);
		string ConvertObjectToString(object obj);
		string ConvertFieldToString(string field);
		string ParameterSourceType { get; }
		int MaxRowCount { get; set; }
	}
}
