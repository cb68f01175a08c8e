/*
 * COM interop declarations for filtering the items a shell browse dialog enumerates. The dialog
 * exposes IFolderFilterSite, and the code passes an IFolderFilter object to its SetFilter. The
 * dialog then calls GetEnumFlags to choose which object types to list and ShouldShow once for each
 * candidate item. With PreserveSig, HRESULTs come back as Int32 values instead of turning into
 * exceptions, so an implementation returns 0 (S_OK) or 1 (S_FALSE) itself and must not throw. The
 * folder arrives as a plain object and has to be cast to IShellFolder. The Guids and the method
 * order must match the native interfaces exactly, because calls are dispatched by vtable position.
 */
using System;
using System.Runtime.InteropServices;

namespace ShellLib
{
    /// <summary>
    /// Allows you to specify a set of criteria for excluding (filtering out) items within a shell namespace, such as specific file types. This interface is implemented by an object that is accessible from the enumeration process.
    /// </summary>
    [ComImport(), Guid("9CC22886-DC8E-11d2-B1D0-00C04F8EEB3E"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFolderFilter
    {
        /// <summary>
        /// Tests whether an object should be given to members of the IShellFolder enumerator object.
        /// </summary>
        /// <param name="psf">IShellFolder object for the folder that contains the item with which the test is concerned.</param>
        /// <param name="pidlFolder">Specifies the folder's item ID within the IShellFolder object.</param>
        /// <param name="pidlItem">Specifies the item's child item ID within the folder.</param>
        /// <returns>
        /// This method can return one of the following values. 
        /// S_OK The object should be given to the enumerator. 
        /// S_FALSE The object should be skipped. Other COM-defined error values may be returned.
        /// </returns>
        [PreserveSig()]
        Int32 ShouldShow([MarshalAs(UnmanagedType.Interface)]object psf,
            IntPtr pidlFolder, IntPtr pidlItem);
        
        /// <summary>
        /// Called by the Shell's namespace extension enumerators to set the parameters for what type of objects are to be enumerated.
        /// </summary>
        /// <param name="psf">For cases in which GetEnumFlags is called within an IShellFolder enumeration-based operation, this parameter supplies an IShellFolder for the folder that contains the objects to be enumerated.
        /// In other situations, such as in a call from SHGetFolderLocation, the value is NULL.</param>
        /// <param name="pidlFolder">For cases in which GetEnumFlags is called within an IShellFolder enumeration-based operation, this parameter is the item ID relative to the parent folder. 
        /// In other situations, as in a call from SHGetFolderLocation, the value for pidlFolder is NULL.</param>
        /// <param name="phwnd">If this is not NULL, then let the filter display a folder-specific settings dialog.</param>
        /// <param name="pgrfFlags">Specifies what types of objects that GetEnumFlags should enumerate.</param>
        /// <returns>Standard COM-defined error code.</returns>
        [PreserveSig()]
        Int32 GetEnumFlags([MarshalAs(UnmanagedType.Interface)]object psf,
            IntPtr pidlFolder, IntPtr phwnd, out uint pgrfFlags);
    }

    /// <summary>
    /// Site interface of the browse dialog; the object passed to SetFilter must implement
    /// IFolderFilter, and its Int32 result is a raw HRESULT to check rather than an exception.
    /// </summary>
    [ComImport(), Guid("C0A651F5-B48B-11d2-B5ED-006097C686F6"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFolderFilterSite
    {
        /// <summary>
        /// Called to notify the browse dialog that a filter is available for the namespace that it is currently enumerating.
        /// </summary>
        /// <param name="punk">A pointer to an object that supports the IFolderFilter interface. SetFilter takes this parameter and stores it for later use when enumerating.</param>
        /// <returns>Standard COM-defined error code.</returns>
        [PreserveSig()]
        Int32 SetFilter([MarshalAs(UnmanagedType.Interface)]object punk);
    };
}
