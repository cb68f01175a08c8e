/*
 * Managed declarations of the COM IFilter interface and the structures it exchanges, which let a
 * document's text be read chunk by chunk. Init is called first with IFILTER_INIT options. GetChunk
 * then describes the next chunk in a STAT_CHUNK, and GetText reads a text chunk's characters into
 * a StringBuilder.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BrireVel.Common.Parsing
{
    [Flags]
    public enum CHUNKSTATE
    {
        CHUNK_TEXT = 1,
        CHUNK_VALUE = 2,
        CHUNK_FILTER_OWNED_VALUE = 4
    }

    public enum CHUNK_BREAKTYPE
    {
        CHUNK_NO_BREAK = 0,
        CHUNK_EOW = 1,
        CHUNK_EOS = 2,
        CHUNK_EOP = 3,
        CHUNK_EOC = 4
    }

    public struct FILTERREGION
    {
        public uint idChunk;
        public uint cwcStart;
        public uint cwcExtent;
    }

    public struct FULLPROPSPEC
    {
        public Guid guidPropSet;
        public PROPSPEC psProperty;
    }

    /// <summary>
    /// Member values are not in ascending order (APPLY_CRAWL_ATTRIBUTES is 256), so options are
    /// combined with | rather than by position.
    /// </summary>
    [Flags]
    public enum IFILTER_INIT : uint
    {
        NONE = 0,
        CANON_PARAGRAPHS = 1,
        HARD_LINE_BREAKS = 2,
        CANON_HYPHENS = 4,
        CANON_SPACES = 8,
        APPLY_INDEX_ATTRIBUTES = 16,
        APPLY_CRAWL_ATTRIBUTES = 256,
        APPLY_OTHER_ATTRIBUTES = 32,
        INDEXING_ONLY = 64,
        SEARCH_LINKS = 128,
        FILTER_OWNED_VALUE_OK = 512
    }

    [ComImport]
    [Guid("89BCB740-6119-101A-BCB7-00DD010655AF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFilter
    {
        void Init([MarshalAs(UnmanagedType.U4)] IFILTER_INIT grfFlags,
            uint cAttributes,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] FULLPROPSPEC[] aAttributes,
            ref uint pdwFlags);

        /// <summary>
        /// PreserveSig returns the HRESULT as an int instead of throwing, so end-of-chunks and
        /// end-of-text codes arrive as plain return values the caller must check.
        /// </summary>
        [PreserveSig]
        int GetChunk(out STAT_CHUNK pStat);

        /// <summary>
        /// pcwcBuffer passes in the buffer's capacity in characters and comes back with the count
        /// written; the StringBuilder needs at least that capacity.
        /// </summary>
        [PreserveSig]
        int GetText(ref uint pcwcBuffer, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder buffer);

        void GetValue(ref UIntPtr ppPropValue);

        void BindRegion([MarshalAs(UnmanagedType.Struct)] FILTERREGION origPos, ref Guid riid, ref UIntPtr ppunk);
    }

    public struct PROPSPEC
    {
        public uint ulKind;
        public PROPSPECUNION union;
    }

    /// <summary>
    /// The native union of PROPSPEC: the property id and the name share one pointer-sized slot.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct PROPSPECUNION
    {
        /// <summary>
        /// propid and lpwstr share offset 0, so only one is meaningful at a time; ulKind in
        /// PROPSPEC tells which.
        /// </summary>
        [FieldOffset(0)]
        public uint propid;
        [FieldOffset(0)]
        public IntPtr lpwstr;
    }

    public struct STAT_CHUNK
    {
        public uint idChunk;
        [MarshalAs(UnmanagedType.U4)]
        public CHUNK_BREAKTYPE breakType;
        [MarshalAs(UnmanagedType.U4)]
        public CHUNKSTATE flags;
        public uint locale;
        [MarshalAs(UnmanagedType.Struct)]
        public FULLPROPSPEC attribute;
        public uint idChunkSource;
        public uint cwcStartSource;
        public uint cwcLenSource;
    }
}
