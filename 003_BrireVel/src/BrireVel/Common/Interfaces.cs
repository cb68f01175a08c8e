/*
 * A log sink with one write method, and a contract for objects rendered as RTF with embedded
 * images.
 */
using System.Collections;

namespace BrireVel.Common
{
    public interface ILog
    {
        void WriteLogEntry(string message);
    }

    public interface IRtfConvertible
    {
        string ToRtf();
        ArrayList ImagesForRtf();
        bool ContainRtfImages();
        bool MarkAsLink { get; set; }
        bool AppendNewLine { get; set; }
    }
}
