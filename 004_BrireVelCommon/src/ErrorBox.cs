using System;
using System.Windows.Forms;
using BrireVel.Common.Branding;

namespace BrireVel.Common
{
	/// <summary>
	/// Shows an error to the user in a message box titled with the product name.
	/// </summary>
	public class ErrorBox
	{
		public static void Show(Exception ex)
		{
			MessageBox.Show(ex.Message, BrandingManager.GetBranding().ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
