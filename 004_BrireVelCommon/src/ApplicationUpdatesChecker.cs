/*
 * Checks for a newer release by loading an update config XML through AutoUpdater and comparing its
 * latest version with Application.ProductVersion. When the version is newer, it either prompts to
 * open the download URL or downloads the installer into the application data folder. In the
 * download case it offers to run the installer and exits the application. Two one-line text files
 * there remember the last downloaded version and the version the user declined. Check and
 * DownloadLatestVersion run either inline or on a background thread. _silent only hides the
 * up-to-date and error boxes, never the new-version prompts.
 */
using System;
using System.Text;
using BrireVel.Common.Branding;
using Conversive.AutoUpdater;
using System.Windows.Forms;
using BrireVel.Common;

namespace BrireVel.Common
{
	internal class ApplicationUpdatesChecker
	{
		/// <summary>
		/// Either a full config URL ending in ".xml" (case-insensitive), used as is, or a prefix
		/// that gets "Update{product}_v{major}.xml" appended directly, so it needs its own trailing
		/// separator.
		/// </summary>
		private string _baseUrl;
		private bool _silent;
		private bool _onSeparateThread;
		/// <summary>
		/// The initializer is always overwritten by the constructor; when true, a newer version
		/// only prompts to open the download URL, whatever UpdateAction the config asks for.
		/// </summary>
		private bool _checkOnly = true;
		/// <summary>
		/// Used as owner only for the first new-version prompt; the other message boxes are shown
		/// without an owner.
		/// </summary>
		private Form _parentForm;
		
		public ApplicationUpdatesChecker(Form parentForm, string baseUrl, bool silent, bool onSeparateThread, bool checkOnly)
		{
			_parentForm = parentForm;
			_baseUrl = baseUrl;
			_silent = silent;
			_onSeparateThread = onSeparateThread;
			_checkOnly = checkOnly;
		}
		
		/// <summary>
		/// With _onSeparateThread the call returns at once; the background thread does not keep the
		/// process alive, and it copies the caller's culture and UI culture, which a new thread
		/// would not otherwise take on.
		/// </summary>
		public void Check()
		{
			if(_onSeparateThread)
			{
				System.Threading.Thread thread = new System.Threading.Thread(CheckThread);
				thread.IsBackground = true;
				thread.Name = "Thread_ApplicationUpdatesChecker";
				thread.Priority = System.Threading.ThreadPriority.BelowNormal;
				thread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
				thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
				
				thread.Start();
			}
			else
			{
				CheckThread();
			}
		}

		/// <summary>
		/// Same threading as Check, but skips every version comparison and simply opens the
		/// config's AppFileURL.
		/// </summary>
		public void DownloadLatestVersion()
		{
			if (_onSeparateThread)
			{
				System.Threading.Thread thread = new System.Threading.Thread(DownloadLatestVersionThread);
				thread.IsBackground = true;
				thread.Name = "Thread_ApplicationUpdatesChecker";
				thread.Priority = System.Threading.ThreadPriority.BelowNormal;
				thread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
				thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

				thread.Start();
			}
			else
			{
				DownloadLatestVersionThread();
			}
		}
		
		private void CheckThread()
		{
			try
			{
				System.Threading.Thread.Sleep(40);
				
				AutoUpdater au = new AutoUpdater();

				if (_baseUrl.ToLower().EndsWith(".xml"))
					au.ConfigURL = _baseUrl;
				else
					au.ConfigURL = String.Format("{0}Update{1}_v{2}.xml", _baseUrl, BrandingManager.GetBranding().OriginalProduct.Replace(" ", ""), new Version(Application.ProductVersion).Major);
				au.LoadConfig();

				// Only a strictly greater config version starts the update path; an equal or older
				// one falls through to the up-to-date message.
				if (au.LatestConfigVersion > new Version(Application.ProductVersion))
				{
					string lastDownloadedVersionPath = String.Format("{0}\\LastDownloadedVersion.txt", Utils.GetApplicationDataFolder());
					string lastDownloadedVersion = string.Empty;

					string dontInstallVersionPath = String.Format("{0}\\DontInstallVersion.txt", Utils.GetApplicationDataFolder());
					string dontInstallVersion = string.Empty;

					// A missing or unreadable marker file is ignored and leaves its value empty.
					try
					{
						using (System.IO.StreamReader reader = new System.IO.StreamReader(lastDownloadedVersionPath))
							lastDownloadedVersion = reader.ReadLine();
					}
					catch { }

					try
					{
						using (System.IO.StreamReader reader = new System.IO.StreamReader(dontInstallVersionPath))
							dontInstallVersion = reader.ReadLine();
					}
					catch { }


					// An empty value becomes 0.0.0, so any real downloaded version compares
					// greater than "nothing declined".
					Version lastDownloadedVersionObj = lastDownloadedVersion != string.Empty ? new Version(lastDownloadedVersion) : new Version(0, 0, 0);
					Version dontInstallVersionObj = dontInstallVersion != string.Empty ? new Version(dontInstallVersion) : new Version(0, 0, 0);

					// On the prompt path, Yes hands AppFileURL to the system to open, while No and
					// Cancel do nothing and write no marker files.
					if (_checkOnly || (AutoUpdateConfigXML.AUConfigVars.UpdateActions)au.AutoUpdateConfig.UpdateAction == AutoUpdateConfigXML.AUConfigVars.UpdateActions.Prompt)
					{
						if (MessageBox.Show(_parentForm, StringResources.GetString("A new version of the application is available"), BrandingManager.GetBranding().ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes )
						{
							UtilsForms.OpenFileWithSystemProcess(au.AutoUpdateConfig.AppFileURL, false, false);						
						}
					}
					else
					{
						// Example: product "Abc" with available version "3.3.0" gives "{app
						// data}\Abc3.3.0.exe".
						string fileName = String.Format("{0}\\{1}{2}.exe", Utils.GetApplicationDataFolder(), BrandingManager.GetBranding().ProductName, au.AutoUpdateConfig.AvailableVersion);
						// The installer is downloaded again when the file is missing or the marker
						// names another version. The version is reset to 0.0.0 first, so a failed
						// downloadFile leaves it below any declined version and no install is
						// offered.
						if (!System.IO.File.Exists(fileName) || lastDownloadedVersion != au.AutoUpdateConfig.AvailableVersion)
						{
							System.IO.File.Delete(fileName);
							lastDownloadedVersionObj = new Version(0, 0, 0);
							if (au.downloadFile(au.AutoUpdateConfig.AppFileURL, fileName))
							{
								Utils.SaveStringToFile(lastDownloadedVersionPath, au.AutoUpdateConfig.AvailableVersion);
								lastDownloadedVersionObj = new Version(au.AutoUpdateConfig.AvailableVersion);
							}
						}

						// Example: with 3.3.0 declined, a downloaded 3.3.0 is not greater and is
						// not offered again, but 3.4.0 is. Cancel writes nothing, so the same
						// question comes back on the next check.
						if (lastDownloadedVersionObj > dontInstallVersionObj)
						{
							DialogResult dr = MessageBox.Show("An application update is available. Do you want to install it?", BrandingManager.GetBranding().ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
							if (dr == DialogResult.Yes)
							{
								System.Diagnostics.Process proc = new System.Diagnostics.Process();
								// The installer gets two quoted arguments, the running
								// executable's path and its own path, and the application exits
								// right after starting it.
								System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(fileName, String.Format("\"{0}\" \"{1}\"", Application.ExecutablePath, fileName));
								psi.CreateNoWindow = true;
								psi.UseShellExecute = true;
								proc.StartInfo = psi;
								proc.Start();
								Application.Exit();
							}
							else if (dr == DialogResult.No)
							{
								Utils.SaveStringToFile(dontInstallVersionPath, au.AutoUpdateConfig.AvailableVersion);
							}
						}
					}
				}
				else
				{
					if (!_silent)
						MessageBox.Show(StringResources.GetString("Application is up to date."), BrandingManager.GetBranding().ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (System.Net.WebException ex)
			{
				// WebException and every other exception are reported the same way here: message
				// text is shown only when not silent, and otherwise the failure is swallowed.
				if (!_silent)
					MessageBox.Show(StringResources.GetString("Application update check error.") + "\n" + ex.Message, BrandingManager.GetBranding().ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				if (!_silent)
					MessageBox.Show(StringResources.GetString("Application update check error.") + "\n" + ex.Message, BrandingManager.GetBranding().ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Builds the config URL exactly as CheckThread does, without the initial delay.
		/// </summary>
		private void DownloadLatestVersionThread()
		{
			try
			{
				AutoUpdater au = new AutoUpdater();

				if (_baseUrl.ToLower().EndsWith(".xml"))
					au.ConfigURL = _baseUrl;
				else
					au.ConfigURL = string.Format("{0}Update{1}_v{2}.xml", _baseUrl, BrandingManager.GetBranding().OriginalProduct.Replace(" ", ""), new Version(Application.ProductVersion).Major);
				au.LoadConfig();

				UtilsForms.OpenFileWithSystemProcess(au.AutoUpdateConfig.AppFileURL, false, false);
			}
			catch (System.Net.WebException ex)
			{
				if (!_silent)
					MessageBox.Show(StringResources.GetString("Application update check error.") + "\n" + ex.Message, BrandingManager.GetBranding().ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				// Unlike CheckThread, failures other than web errors go to ErrorBox instead of a
				// plain message box.
				if (!_silent)
					ErrorBox.Show(ex);
			}
		}
	}
}
