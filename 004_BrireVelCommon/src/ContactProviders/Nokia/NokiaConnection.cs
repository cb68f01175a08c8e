/*
 * Wraps the PC Suite device-management and content-access native APIs to find the phones attached
 * to the PC and write a text message into a phone's predefined outbox folder. Connect initializes
 * both APIs, opens a device-management handle, lists the devices and, for each one, opens a
 * content-access connection through CheckSMSConnection to find its outbox folder. SendSMS reopens
 * that connection for one device, marshals the address, text and current time into unmanaged
 * memory, and writes the item inside a begin, commit and end operation. The handles m_hDMHandle
 * and m_hSMS and the callback delegate fields are shared by all methods. Connect must run before
 * SendSMS, because it creates the delegates and initializes the APIs, and Disconnect undoes that
 * work afterwards.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Collections;



namespace BrireVel.Common.ContactProviders.Nokia
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets an instance created in another application domain be
    /// called through a proxy. The NokiaDevice values it returns are marked Serializable.
    /// </summary>
    public class NokiaConnection : MarshalByRefObject
    {

        #region Member Variables
  
        /// <summary>
        /// Filled by CONAOpenDM in Connect. While it is still 0 after that call, Connect returns an
        /// empty array.
        /// </summary>
        int m_hDMHandle=0;
        /// <summary>
        /// Holds one content-access connection at a time, for whichever device CheckSMSConnection
        /// opened last. 0 means no connection is open, and CloseSMSConnection resets it to 0.
        /// </summary>
        int m_hSMS=0;

        /// <summary>
        /// The delegates are held in fields so the garbage collector keeps them alive while native
        /// code holds pointers to them. The same instance is passed both when a callback is
        /// registered with 16 and later with 32.
        /// </summary>
        CONADefinitions.CONADefinitions.DeviceNotifyCallbackDelegate pDeviceCallBack = null;
        /// <summary>
        /// Created in Connect. CheckSMSConnection and CloseSMSConnection pass it to the native API,
        /// so they rely on Connect having run.
        /// </summary>
        CAContentAccess.DAContentAccessDefinitions.CANotifyCallbackDelegate pCANotifyCallBack = null;
        /// <summary>
        /// Used only by SendSMS, around its write operation.
        /// </summary>
        CAContentAccess.DAContentAccessDefinitions.CAOperationCallbackDelegate pCAOperationCallback = null; 

        #endregion

        #region member methods

        /// <summary>
        /// Copies a native folder record into the managed type and reduces two fields to flags. For
        /// example, iSubFolderCount 3 gives true, and a non-zero pParent gives bIsChild true.
        /// </summary>
        CAFolderInfo MapCFIToCAFolderInfo(CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO CFI)
        {
            CAFolderInfo caFolder = new CAFolderInfo();
            caFolder.iFolderId = CFI.iFolderId;
            caFolder.iOptions = CFI.iOptions;
            caFolder.strName = CFI.pstrName;
            caFolder.strPath = CFI.pstrPath;
            caFolder.iSubfolderCount = CFI.iSubFolderCount != 0;
            caFolder.bIsChild = CFI.pParent != IntPtr.Zero;
            return caFolder;
        }

        // This method maps the CAFolderInfo object to the corresponding CFI struct.
        CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO MapCAFolderInfoToCFI(CAFolderInfo caFolder)
        {            
            // SendSMS is the only caller, and it reads only iFolderId from the result.
            CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO CFI = new CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO();
            // Every struct this class sends to the native API carries its marshaled byte size in
            // iSize.
            CFI.iSize = Marshal.SizeOf(typeof(CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO));
            CFI.iFolderId = caFolder.iFolderId;
            CFI.iOptions = caFolder.iOptions;
            CFI.pstrName = caFolder.strName;
            CFI.pstrPath = caFolder.strPath;
            CFI.iSubFolderCount = 0; //Not used in the response so make 0.
            CFI.pSubFolders = IntPtr.Zero; //Not used in the response so make NULL.
            CFI.pParent = IntPtr.Zero; //Not used in the response so make NULL.
            
            return (CFI);        
        }
  
        // This method closes the connection to the mobile device if opened earlier.
        int CloseSMSConnection()
        {
            // Returns 0 without any native call when no connection is open. Otherwise it returns
            // the DACloseCA result, and a failed callback call only shows a message.
            int hr = 0;

            if (m_hSMS != 0)
            {
                // Passes the delegate registered with 16 in CheckSMSConnection again, this time
                // with 32, while the handle is still open and before it is closed.
                hr = CAContentAccess.DAContentAccess.CARegisterNotifyCallback(m_hSMS, 32, pCANotifyCallBack);          

                if (hr != 0)
                {
                    PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CONARegisterNotifyCallback", hr);
                }

                hr = CAContentAccess.DAContentAccess.DACloseCA(m_hSMS);

                if (hr != 0)
                {
                    PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("DACloseCA", hr);
                }
            
                // Cleared even when DACloseCA failed, so the next CheckSMSConnection opens a fresh
                // connection instead of reusing the old handle.
                m_hSMS = 0;
            }

            return hr;
        }

        // This method uninitializes the PC Suite API.
        void UninitializePCSAPI()
        {
            // Any exception is shown in a message box and swallowed, so this part of Disconnect
            // does not throw.
            try
            {
            // Unregisters the callback function.
            int hr = CONADeviceManagement.CONADeviceManagement.CONARegisterNotifyCallback(m_hDMHandle, 32, pDeviceCallBack);
            if (hr != 0) 
            {
                PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CONARegisterNotifyCallback", hr);
            }

            // Closes the opened handle.
            hr = CONADeviceManagement.CONADeviceManagement.CONACloseDM(m_hDMHandle);
            if (hr != 0)
            {
                PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CONACloseDM", hr);
            }
                                    
            // These two calls mirror DMAPI_Initialize and CAAPI_Initialize in Connect.
            hr = CONADeviceManagement.CONADeviceManagement.DMAPI_Terminate(0);
            hr = CAContentAccess.DAContentAccess.CAAPI_Terminate(0);
            if (hr != 0)
            {
                PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CONAUninitialize", hr);
            }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Exception in UninitializePCSAPI");        
            }
                      
        }//end of UninitializePCSAPI
       
        // This method opens the connection to the mobile device for file operations. 
        int CheckSMSConnection(string strSerialNumber)
        {
            // Returns the DAOpenCA result. A failed callback registration shows a message but does
            // not change the return value.
            int hr = 0;

            // Closes the connection if opened earlier.
            CloseSMSConnection();

            // CloseSMSConnection has just reset the handle, so this branch runs on every call and
            // each call opens a new connection.
            if (m_hSMS == 0)
            {   
            
                // Converts the mobile serial number to the Unicode format.
                IntPtr pszManfacturerCode = Marshal.StringToCoTaskMemUni(strSerialNumber);
            
                // Opens the connection.
                int iOccurence = 1;
                // The values passed as iOccurence and iOpenMode are the ones the native open call
                // is given. iOccurence goes by reference.
                int iOpenMode = 4;
                // On success, the native call writes the new handle into m_hSMS.
                hr = CAContentAccess.DAContentAccess.DAOpenCA(pszManfacturerCode, ref iOccurence, iOpenMode, ref m_hSMS);
                // This one code skips the message but is still returned, so
                // GetPredefOutboxSMSFolder, which needs 0, does nothing when it comes back.
                if (hr != 0 && hr != unchecked((int)0x80100023))
                {
                    PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("DAOpenCA", hr);
                }

                // Deallocates the allocated memory.
                Marshal.FreeCoTaskMem(pszManfacturerCode);
            
                // The notify callback is registered only when a handle was actually obtained.
                if (m_hSMS != 0)
                {
                    // Registers the CaNotifyCallback function.
                    int hrRegister = CAContentAccess.DAContentAccess.CARegisterNotifyCallback(m_hSMS, 16, pCANotifyCallBack);
                    if (hrRegister != 0)
                    {
                        PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CARegisterNotifyCallback", hrRegister);
                    }
                }
                
            }

            return hr;
        }

        // Gets the mobile's predefined outbox folder.
        void GetPredefOutboxSMSFolder(NokiaDevice nokiaDevice) 
        {
            // If the connection cannot be opened, the method does nothing and the device's folder
            // is left as it was.
            int hr = CheckSMSConnection(nokiaDevice.SerialNumber);

            if (hr == 0)
            {
                // Initializes the required CFI structure.
                CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO CFI = new CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO();
                // CFI is copied into unmanaged memory below with its iSize already set.
                CFI.iSize = Marshal.SizeOf(CFI);

                // Allocates memory required to fill the structure.
                IntPtr pCFI = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO)));
                // Passing false is correct here because the block is new and holds nothing that
                // needs destroying first.
                Marshal.StructureToPtr(CFI, pCFI, false);

                // Gets the mobile's predefined folders.
                hr = CAContentAccess.DAContentAccess.CAGetFolderInfo(m_hSMS, pCFI);
                if (hr == 0)
                {
                    // The struct is read back after the native call fills it. pSubFolders then
                    // points to iSubFolderCount folder records laid out one after another.
                    CFI = (CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO)Marshal.PtrToStructure(pCFI, typeof(CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO));

                    for(int iFolder=0;iFolder<CFI.iSubFolderCount;iFolder++)
                    {
                        CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO CFI1 = new CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO();
                        CFI1.iSize = Marshal.SizeOf(typeof(CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO));

                        // Finds the record at index iFolder. With a record size of S, index 2
                        // starts at pSubFolders + 2*S. ToInt64 keeps the sum from overflowing on
                        // 64-bit.
                        long intptr = ((IntPtr)(CFI.pSubFolders)).ToInt64() + (iFolder * Marshal.SizeOf(typeof(CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO)));
                        IntPtr pCFI3 = new IntPtr(intptr);
                        CFI1 = (CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO)Marshal.PtrToStructure(pCFI3, typeof(CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO));

                        // The comparison ignores case, and the first match wins. If nothing
                        // matches, PredefOutboxSMSFolder stays empty (folder id 0).
                        if(CFI1.pstrName.ToLower() == "predefoutbox")
                        {
                            nokiaDevice.PredefOutboxSMSFolder = MapCFIToCAFolderInfo(CFI1);
                            break;
                        }
                    }
                }
                else
                {
                    PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CAGetFolderInfo", hr);
                }
                // Runs whether or not CAGetFolderInfo succeeded, and asks the native API to free
                // what it attached to the block. This must happen before FreeHGlobal below
                // releases the block itself, which this method allocated.
                int hrFree = CAContentAccess.DAContentAccess.CAFreeFolderInfoStructure(pCFI);
                if (hrFree != 0)
                {
                    PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CAFreeFolderInfoStructure", hrFree);
                }

                Marshal.FreeHGlobal(pCFI);
            }

        }

        // This callback function is called when the mobile connection status changes.
        public int CANotifyCallBack(int hCAHandle, int iReason, int iParam, IntPtr pItemID)
        {
            // Returns 0 without looking at any argument. The operation and device callbacks below
            // do the same.
            return 0;
        }

        // This callback function is called when an operation is completed with a mobile.
        public int CAOperationCallback(int hOperHandle, int iOperation, int iCurrent, int iTotalAmount, int iStatus, 
            IntPtr pItemID)
        {
            return 0;
        }


        // This callback function is called when the mobile connection status changes.
        public int DeviceNotifyCallback(int iStatus, [MarshalAs(UnmanagedType.LPWStr)] string pstrSerialNumber)
        {
            return 0;
        }
   
        // This method maps the CA_DATA_ADDRESS structure to the buffer format.
        IntPtr GetSMSAddressBuffer(string strNumber) 
        {
            // Builds the recipient record that SendSMS attaches to the message.
            CAContentAccess.CADataDefinitions.CA_DATA_ADDRESS gsmAddress = new CAContentAccess.CADataDefinitions.CA_DATA_ADDRESS();
            gsmAddress.iSize = Marshal.SizeOf(gsmAddress);
            gsmAddress.iAddressInfo = 2;            
            gsmAddress.pstrAddress = strNumber;
                        
            // The block is sized from the same struct that StructureToPtr writes into it.
            IntPtr pAddress = Marshal.AllocHGlobal(Marshal.SizeOf(gsmAddress));

            // Marshals pstrAddress into an unmanaged string that the block points to, which is why
            // freeing the block alone is not enough.
            Marshal.StructureToPtr(gsmAddress, pAddress, false);

            // The caller owns the returned block and must destroy its address string with
            // DestroyStructure, then free it with FreeHGlobal.
            return pAddress;
        } // End of method GetSMSAddressBuffer.
        
        /// <summary>
        /// Writes local time, not UTC, straight into the caller's struct through the ref parameter.
        /// For example, 2:05:09 PM gives bHour 14, bMinute 5 and bSecond 9. Every field fits its
        /// byte or UInt16 type, so the conversions do not throw.
        /// </summary>
        private void GetCurrentPIMDate(ref CAContentAccess.CADataDefinitions.CA_DATA_DATE pimDate)
        {
            DateTime currentDate = System.DateTime.Now;

            pimDate.iSize = System.Runtime.InteropServices.Marshal.SizeOf(pimDate);
            pimDate.wYear = Convert.ToUInt16(currentDate.Year);
            pimDate.bMonth = Convert.ToByte(currentDate.Month);
            pimDate.bDay = Convert.ToByte(currentDate.Day);
            pimDate.bHour = Convert.ToByte(currentDate.Hour);
            pimDate.bMinute = Convert.ToByte(currentDate.Minute);
            pimDate.bSecond = Convert.ToByte(currentDate.Second);
        } // End of GetCurrentPIMDate method
        
        #endregion


        #region public methods

        //Check for nokia ... return false if nokia not installed ... otherwise true
        public static bool IsNokiaInstalled() 
        {
            // Checks only whether the registry key exists under HKEY_LOCAL_MACHINE. Because the
            // method is static, it needs no connection or API initialization.
            bool isNokiaInstalled = false;
            
            // OpenSubKey with one argument opens the key read-only and returns null when the key
            // is absent.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\PCSuite");
            if (key == null) 
            {
                isNokiaInstalled = false;
            } 
            else 
            {
                isNokiaInstalled = true;
                // The key is closed as soon as its existence is known, because none of its values
                // are read.
                key.Close();
            }
            return isNokiaInstalled;
        }
        
        //connect and get list of connected Nokia phones
        public NokiaDevice[] Connect() 
        {  
            /*************************************************************************
             * Registers callback functions.
            *************************************************************************/
            pCANotifyCallBack = new CAContentAccess.DAContentAccessDefinitions.CANotifyCallbackDelegate(CANotifyCallBack);
            // The two content-access delegates are created here, before any connection exists, so
            // Connect must run before any method that registers them.
            pCAOperationCallback = new CAContentAccess.DAContentAccessDefinitions.CAOperationCallbackDelegate(CAOperationCallback);

            /*************************************************************************
             * Initializes device management.
            *************************************************************************/
            int hr = CONADeviceManagement.CONADeviceManagement.DMAPI_Initialize(32, 0);
            // Each Initialize call is matched by a Terminate call in UninitializePCSAPI.
            hr = CAContentAccess.DAContentAccess.CAAPI_Initialize(30, 0);

            /*************************************************************************
             * Opens device management.
            *************************************************************************/
            hr = CONADeviceManagement.CONADeviceManagement.CONAOpenDM(ref m_hDMHandle);
            // A failed open is reported here, and the check of m_hDMHandle below ends the method
            // early.
            if (hr != 0)
            {		
                PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CONAOpenDM", hr);
            }

            // Registers a callback function for notifying device state changes (connected,   
            // removed, and safe for removal).
            pDeviceCallBack = new CONADefinitions.CONADefinitions.DeviceNotifyCallbackDelegate(DeviceNotifyCallback);
            // Paired with the call using 32 in UninitializePCSAPI, which passes the same delegate
            // instance.
            hr = CONADeviceManagement.CONADeviceManagement.CONARegisterNotifyCallback(m_hDMHandle, 16, pDeviceCallBack);
            if (hr != 0) 
            { 
                PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CONARegisterNotifyCallback", hr); 
            }

            ArrayList nokiaDevices = new ArrayList();

            // The APIs stay initialized on this early return, so Disconnect is still needed to
            // release them.
            if (m_hDMHandle == 0) 
            { 
                return new NokiaDevice[0];
            }

            // Gets the list of mobiles which are connected to the PC.
            hr = CONADeviceManagement.CONADeviceManagement.CONARefreshDeviceList(m_hDMHandle, 0); 
            if (hr != 0)
            {
                PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CONARefreshDeviceList", hr);
            }

            // Gets the count of the number of mobiles connected.
            int iDeviceCount = 0;
            // The refresh above has just run, so the count reflects the devices currently
            // attached.
            hr = CONADeviceManagement.CONADeviceManagement.CONAGetDeviceCount(m_hDMHandle, ref iDeviceCount);
            if (hr != 0) 
            {
                PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CONAGetDeviceCount", hr);
            }

            // Devices are listed only when the count succeeded and is positive.
            if (hr == 0 && iDeviceCount > 0)
            {
                CONADefinitions.CONADefinitions.CONAPI_DEVICE[] CONAPI_DEVICELIST = null; 
                
                // Gets the connected devices.
                CONAPI_DEVICELIST = new CONADefinitions.CONADefinitions.CONAPI_DEVICE[iDeviceCount];
                
                // Initializes a CONAPI_DEVICE structure.
                IntPtr pCONAPI_DEVICELIST = Marshal.AllocHGlobal(iDeviceCount * 
				    System.Runtime.InteropServices.Marshal.SizeOf(typeof(CONADefinitions.CONADefinitions.CONAPI_DEVICE)));
                
                // iDeviceCount is passed by reference, and the loop below uses the count that
                // comes back. The buffer was sized with the count from before the call.
                hr = CONADeviceManagement.CONADeviceManagement.CONAGetDevices(m_hDMHandle, ref iDeviceCount, pCONAPI_DEVICELIST);
                if (hr != 0) 
                {
                    PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CONAGetDevices", hr);
                }
                else
                {
                    for(int iLoop = 0; iLoop < iDeviceCount; iLoop++) 
                    {
                        // Uses the same stride arithmetic as the folder loop. With a record size
                        // of S, device 1 starts at the list pointer plus S.
                        long intptr = pCONAPI_DEVICELIST.ToInt64() + (iLoop * Marshal.SizeOf(typeof(CONADefinitions.CONADefinitions.CONAPI_DEVICE)));
                        IntPtr pCONAPI_DEVICE = new IntPtr(intptr);
                
                        CONAPI_DEVICELIST[iLoop] = (CONADefinitions.CONADefinitions.CONAPI_DEVICE)Marshal.PtrToStructure(pCONAPI_DEVICE, typeof(CONADefinitions.CONADefinitions.CONAPI_DEVICE));

                        NokiaDevice nd = new NokiaDevice();
                        nd.FriendlyName = CONAPI_DEVICELIST[iLoop].pstrFriendlyName;
                        nd.SerialNumber = CONAPI_DEVICELIST[iLoop].pstrSerialNumber;

                        // Opens a content-access connection for each device in turn, so afterwards
                        // m_hSMS belongs to the last device listed. SendSMS reopens the connection
                        // for its own device anyway.
                        GetPredefOutboxSMSFolder(nd);
                        
                        nokiaDevices.Add(nd);
                     }
                    // Frees the structure.
                    hr = CONADeviceManagement.CONADeviceManagement.CONAFreeDeviceStructure(iDeviceCount, pCONAPI_DEVICELIST);
                    if (hr != 0)
                    {
                        PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CONAFreeDeviceStructure", hr);
                    }
                }
                
                Marshal.FreeHGlobal(pCONAPI_DEVICELIST);
            }
            // Every path returns an array, never null. With a count of 0 the result is empty, and
            // with a count of 2 and a successful CONAGetDevices it holds two devices, each with
            // its outbox folder looked up.
            if (hr == 0 && iDeviceCount == 0) 
            { 
                return new NokiaDevice[0];
            } 
            return (NokiaDevice[])nokiaDevices.ToArray(typeof(NokiaDevice));
        }
        
        //Send the sms to the phone
        public void SendSMS(NokiaDevice nokiaDevice, string number, string message) 
        {

            // Reopens m_hSMS for this device, and every native call below goes through that
            // handle.
            CheckSMSConnection(nokiaDevice.SerialNumber);

            // Initialize the structure.
            CAContentAccess.CADataDefinitions.CA_DATA_MSG pMessage = new CAContentAccess.CADataDefinitions.CA_DATA_MSG();
            // The four setters below pack their values into iInfoField through ref, so the order
            // they run in does not matter.
            pMessage.iSize = Marshal.SizeOf(pMessage);

            // Sets the data format of the message.
            CAContentAccess.CADataDefinitions.CA_SET_DATA_FORMAT(ref pMessage.iInfoField, 1);

            // Sets the data coding mechanism of the message.
            CAContentAccess.CADataDefinitions.CA_SET_DATA_CODING(ref pMessage.iInfoField, 64);

            // Sets the message status.
            CAContentAccess.CADataDefinitions.CA_SET_MESSAGE_STATUS(ref pMessage.iInfoField, 6);

            // Sets the message type.
            CAContentAccess.CADataDefinitions.CA_SET_MESSAGE_TYPE(ref pMessage.iInfoField, 3);

            // Sets the recipient's mobile address. 
            if (number.Length > 0)
            {
                // For an empty number, no address is attached: bAddressCount stays 0 and pAddress
                // stays zero.
                pMessage.bAddressCount = 1;
                pMessage.pAddress = GetSMSAddressBuffer(number);

            }

            // Sets the message text.
            int iLength = message.Length;
            if (iLength > 0) 
            { 
                // The length is given in UTF-16 bytes, and the terminating null is not counted.
                // For example, "Hello" has 5 characters and gives 10.
                pMessage.iDataLength = iLength * 2;
                pMessage.pbData = Marshal.StringToCoTaskMemUni(message);
            }

            // Sets the current date & time.
            GetCurrentPIMDate(ref pMessage.messageDate);
            // Only iFolderId from this struct is used, as the target folder of the item ID.
            CAContentAccess.DAContentAccessDefinitions.CA_FOLDER_INFO createdFolder = MapCAFolderInfoToCFI(nokiaDevice.PredefOutboxSMSFolder);

            // Begins SMS writing operation.
            int pOutboxOperation = 0;
            // The operation handle returned here is used by every later call up to CAEndOperation.
            int hr = CAContentAccess.DAContentAccess.CABeginOperation(m_hSMS, 0, ref pOutboxOperation);
            if (hr != 0)
            {
                PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CABeginOperation", hr);
            }

            // Registered with 16 before the write and passed again with 32 after the commit, using
            // the same delegate.
            hr = CAContentAccess.DAContentAccess.CARegisterOperationCallback(pOutboxOperation, 16, pCAOperationCallback);
            if (hr != 0)
            {
                PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CARegisterOperationCallback", hr);
            }

            // Points the ID of the folder to which the message is written.
            // Initializes the ID settings.
            CAContentAccess.DAContentAccessDefinitions.CA_ITEM_ID itemID = new CAContentAccess.DAContentAccessDefinitions.CA_ITEM_ID();
            itemID.iSize = Marshal.SizeOf(itemID);
            // This is the folder that GetPredefOutboxSMSFolder found during Connect.
            itemID.iFolderId = createdFolder.iFolderId;
            itemID.iStatus = 0;
            itemID.iTemporaryID = 0;
            itemID.iUidLen = 0;
            itemID.pbUid = IntPtr.Zero;

            // Allocates memory required to fill the structure.
            IntPtr pItemID = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CAContentAccess.DAContentAccessDefinitions.CA_ITEM_ID)));
            Marshal.StructureToPtr(itemID, pItemID, false);

            // Allocates memory required to fill the structure.
            IntPtr pMessage1 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CAContentAccess.CADataDefinitions.CA_DATA_MSG)));
            // pbData and pAddress are IntPtr fields, so only the pointer values are copied into
            // the block. The buffers they point to must stay allocated until CAWriteItem returns.
            Marshal.StructureToPtr(pMessage, pMessage1, false);

            // Writes the SMS to the mobile.
            hr = CAContentAccess.DAContentAccess.CAWriteItem(pOutboxOperation, pItemID, 0, 1, pMessage1);
            if (hr != 0)
            {
                PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("DAWriteItem", hr);
            }

            // The unmanaged buffers are released once CAWriteItem returns, before the commit.
            // Freeing IntPtr.Zero, which happens for an empty message, does nothing.
            Marshal.FreeHGlobal(pMessage1);
            Marshal.FreeHGlobal(pItemID);
            Marshal.FreeCoTaskMem(pMessage.pbData);
            // DestroyStructure frees the address string held inside the block, so it has to run
            // before FreeHGlobal releases the block.
            if (pMessage.pAddress != IntPtr.Zero)
                Marshal.DestroyStructure(pMessage.pAddress, typeof(CAContentAccess.CADataDefinitions.CA_DATA_ADDRESS));
            Marshal.FreeHGlobal(pMessage.pAddress);

            // Commits the operation.
            hr = CAContentAccess.DAContentAccess.CACommitOperations(pOutboxOperation, IntPtr.Zero);
            if (hr != 0)
            {
                PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CACommitOperations", hr);
            }

            hr = CAContentAccess.DAContentAccess.CARegisterOperationCallback(pOutboxOperation, 32, pCAOperationCallback);
            if (hr != 0)
            {
                PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CARegisterOperationCallback", hr);
            }

            // Ends the operation.
            hr = CAContentAccess.DAContentAccess.CAEndOperation(pOutboxOperation);
            if (hr != 0)
            {
                PCCAPIUtils.PCCAPIUtils.ShowErrorMessage("CAEndOperation", hr);
            }

        }//end SendSMS

        //Disconnect the phone(s)
        public void Disconnect() 
        {
            // The content-access connection is closed first, because closing it calls into the API
            // that UninitializePCSAPI then terminates.
            CloseSMSConnection();
            // Uninitializes the PC Suite API.
		    UninitializePCSAPI();
        }
        #endregion

    }

}
