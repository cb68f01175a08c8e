/*
 * Appends each message to LogFileName with the date, time and seconds since the previous write,
 * swallowing every exception.
 */
using System;

namespace BrireVel.Common
{
    public class SimpleLog : ILog
    {
        private DateTime _lastWriteTimeStamp = DateTime.MinValue;


        public string LogFileName { get; set; }
        
        public void WriteLogEntry(string message)
        {
            try
            {
                // With no file name nothing is written and the interval timestamp is not advanced.
                if (LogFileName != null)
                {
                    DateTime now = DateTime.Now;
                    // The first write reports 0 seconds; writes 2.5 s apart show "Passed 2.5s".
                    double secondsPassed = _lastWriteTimeStamp <= DateTime.MinValue ? 0 : (DateTime.Now - _lastWriteTimeStamp).TotalSeconds;

                    // The timestamp advances before the append, so a failed write still resets the
                    // interval.
                    _lastWriteTimeStamp = now;

                    string text = string.Format("{0} {1} - Passed {2}s - {3}\r\n\r\n", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString(), secondsPassed, message);

                    Utils.AppendStringToFile(LogFileName, text);
                }
            }
            catch
            {
                //> Ignore errors
            }
        }
    }
}
