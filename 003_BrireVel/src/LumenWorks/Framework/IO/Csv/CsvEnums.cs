/*
 * Options for a CSV reader: how missing fields are filled, how parse errors are handled, and which
 * values are trimmed; All combines both trimming flags (1|2=3).
 */
using System;

namespace LumenWorks.Framework.IO.Csv
{
    public enum MissingFieldAction
    {
        ParseError = 0,
        ReplaceByEmpty = 1,
        ReplaceByNull = 2
    }

    public enum ParseErrorAction
    {
        RaiseEvent = 0,
        AdvanceToNextLine = 1,
        ThrowException = 2
    }

    [Flags]
    public enum ValueTrimmingOptions
    {
        None = 0,
        UnquotedOnly = 1,
        QuotedOnly = 2,
        All = UnquotedOnly | QuotedOnly
    }
}
