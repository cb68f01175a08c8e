namespace BrireVel.Common.ContactProviders.Nokia
{
    public class NokiaDevice
    {
        public string FriendlyName = "";
        public string SerialNumber = "";
        /// <summary>
        /// Remains null until GetPredefOutboxSMSFolder finds a folder named predefoutbox.
        /// </summary>
        public CAFolderInfo PredefOutboxSMSFolder;
    }
}
