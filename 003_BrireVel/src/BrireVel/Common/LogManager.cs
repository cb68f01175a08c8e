/*
 * Static entry point that forwards messages to the assigned ILog, or drops them while Log is null.
 */
namespace BrireVel.Common
{
    public class LogManager
    {
        public static ILog Log { get; set; }
       
        public static void WriteLogEntry(string message)
        {
            if (Log != null)
                Log.WriteLogEntry(message);
        }
    }
}
