/*
 * Contract for a document that receives merged parameter values, reads and writes its parameter
 * list, and links back to its MailMerger.
 */
using System;

namespace BrireVel.Common.MailMerge
{
	public interface IMailMergeTarget : IDisposable
	{
		void StartMerge();
		void Merge(MailMergeParameter parameter);
		void MergeStringResources();
		string[] GetUsedCollectionPaths(string collectionName);
		void RemoveMailMergeTemplate();

		MailMergeParameter[] ReadParameters();
		void WriteParameters(MailMergeParameter[] parameters);

		MailMerger MailMerger { get; set; }
	}
}
