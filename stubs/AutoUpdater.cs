// Stand-in for Conversive.AutoUpdater, a third-party updater that is not served: the members that
// ApplicationUpdatesChecker uses. It reads an update description such as
//   <AutoUpdateConfigXML>
//     <AvailableVersion>2.1.0.0</AvailableVersion>
//     <AppFileURL>http://host/Setup.exe</AppFileURL>
//     <UpdateAction>Prompt</UpdateAction>
//   </AutoUpdateConfigXML>
// from a local path or an http URL, and downloads files.
using System;
using System.Net;
using System.Xml;
using System.Xml.Serialization;

namespace Conversive.AutoUpdater
{
	public class AutoUpdater
	{
		public string ConfigURL { get; set; }

		public AutoUpdateConfigXML AutoUpdateConfig { get; private set; }

		public Version LatestConfigVersion
		{
			get { return new Version(AutoUpdateConfig.AvailableVersion); }
		}

		/// <summary>
		/// Reads the update description at ConfigURL. An unreachable URL throws WebException.
		/// </summary>
		public void LoadConfig()
		{
			using (XmlReader reader = XmlReader.Create(ConfigURL))
			{
				AutoUpdateConfig = (AutoUpdateConfigXML)new XmlSerializer(typeof(AutoUpdateConfigXML)).Deserialize(reader);
			}
		}

		/// <summary>
		/// Downloads url to path; false when the download failed.
		/// </summary>
		public bool downloadFile(string url, string path)
		{
			try
			{
				using (WebClient client = new WebClient())
				{
					client.DownloadFile(url, path);
				}
				return true;
			}
			catch (WebException)
			{
				return false;
			}
		}
	}

	public class AutoUpdateConfigXML
	{
		public class AUConfigVars
		{
			/// <summary>
			/// Prompt: ask, then open the file's URL. Download: download the file first, then ask to install it.
			/// </summary>
			public enum UpdateActions
			{
				Prompt,
				Download
			}
		}

		public string AvailableVersion { get; set; }
		public string AppFileURL { get; set; }
		public AUConfigVars.UpdateActions UpdateAction { get; set; }
	}
}
