/*
 * COM task allocator interface; keep the method order, since calls go by vtable slot. Memory the
 * shell returns, such as PIDLs, is released through Free.
 */
using System;
using System.Runtime.InteropServices;

namespace ShellLib
{
    [ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("00000002-0000-0000-C000-000000000046")]
    public interface IMalloc
    {
        [PreserveSig()]
        IntPtr Alloc(uint cb);

        [PreserveSig()]
        IntPtr Realloc(IntPtr pv, uint cb);

        [PreserveSig()]
        void Free(IntPtr pv);

        [PreserveSig()]
        uint GetSize(IntPtr pv);

        [PreserveSig()]
        Int16 DidAlloc(IntPtr pv);

        [PreserveSig()]
        void HeapMinimize();
    }
}
