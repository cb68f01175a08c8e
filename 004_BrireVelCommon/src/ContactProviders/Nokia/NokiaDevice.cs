namespace BrireVel.Common.ContactProviders.Nokia
{
    [System.Serializable]
    public class NokiaDevice
    {
        public string FriendlyName = "";
        public string SerialNumber = "";
        /// <summary>
        /// Stays empty (folder id 0) until GetPredefOutboxSMSFolder finds a folder named predefoutbox.
        /// </summary>
        public CAFolderInfo PredefOutboxSMSFolder;
    }
}
