/*
 * Log sink contract implemented by SimpleLog and reached through LogManager.Log.
 */
using BrireVel.Common;

namespace BrireVel
{
    public interface ILog
    {
        void WriteLogEntry(string message);
    }
}
