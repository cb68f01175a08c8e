/*
 * Interop declaration of the shell folder interface, used to parse names into PIDLs, enumerate
 * children, bind to subfolders and read display names. Methods are listed in vtable order, which
 * must not change. PreserveSig makes each method return its HRESULT as Int32, so callers must
 * check for negative values themselves. PIDLs travel as IntPtr, and the caller frees those it
 * receives through IMalloc.
 */
using System;
using System.Runtime.InteropServices;

namespace ShellLib
{
    [ComImport(), Guid("000214E6-0000-0000-C000-000000000046"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellFolder
    {
        /// <summary>
        /// On success, ppidl is a new PIDL relative to this folder, owned by the caller; pchEaten
        /// and pdwAttributes are both read and written.
        /// </summary>
        [PreserveSig()]
        Int32 ParseDisplayName(IntPtr hwnd, IntPtr pbc,
            [MarshalAs(UnmanagedType.LPWStr)] string pszDisplayName,
            ref uint pchEaten, out IntPtr ppidl, ref uint pdwAttributes);

        [PreserveSig()]
        Int32 EnumObjects(IntPtr hwnd, Int32 grfFlags, out IntPtr ppenumIDList);

        [PreserveSig()]
        Int32 BindToObject(IntPtr pidl, IntPtr pbc, Guid riid, out IntPtr ppv);

        [PreserveSig()]
        Int32 BindToStorage(IntPtr pidl, IntPtr pbc, Guid riid, out IntPtr ppv);

        [PreserveSig()]
        Int32 CompareIDs(Int32 lParam, IntPtr pidl1, IntPtr pidl2);

        [PreserveSig()]
        Int32 CreateViewObject(IntPtr hwndOwner, Guid riid, out IntPtr ppv);

        [PreserveSig()]
        Int32 GetAttributesOf(uint cidl,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] apidl,
            ref uint rgfInOut);

        [PreserveSig()]
        Int32 GetUIObjectOf(IntPtr hwndOwner, uint cidl, IntPtr[] apidl, Guid riid,
            ref uint rgfReserved, out IntPtr ppv);

        /// <summary>
        /// The name comes back as a ShellApi.STRRET, which the caller still has to convert into a
        /// string.
        /// </summary>
        [PreserveSig()]
        Int32 GetDisplayNameOf(IntPtr pidl, uint uFlags, out ShellApi.STRRET pName);

        [PreserveSig()]
        Int32 SetNameOf(IntPtr hwnd, IntPtr pidl,
            [MarshalAs(UnmanagedType.LPWStr)] string pszName,
            uint uFlags, out IntPtr ppidlOut);
    }
}
