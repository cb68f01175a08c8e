/*
 * Declares a task contract: Start takes caller-defined task data, and progress is reported through
 * the TaskProgress event.
 */
using System.Management;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
namespace BrireVel.Controls
{
	public delegate void TaskProgressHandler(object sender, TaskProgressEventArgs e); 
 
	public interface ITaskHandler
	{
	  event TaskProgressHandler TaskProgress; 
	  void Start (object taskData);
	}

} 
