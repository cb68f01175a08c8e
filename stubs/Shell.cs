// Stand-in for Shell32, the Windows shell's COM automation, which is not available here: the members
// that UtilsForms.BrowseForFolder uses. It asks for a folder with a FolderBrowserDialog.
using System.Windows.Forms;

namespace Shell32
{
	public class Shell
	{
		/// <summary>
		/// The folder the user chose, or null when the dialog was cancelled.
		/// </summary>
		public Folder BrowseForFolder(int Hwnd, string Title, int Options)
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				dialog.Description = Title;
				if (dialog.ShowDialog() != DialogResult.OK)
				{
					return null;
				}
				return new Folder2(dialog.SelectedPath);
			}
		}
	}

	public class Folder
	{
	}

	public class Folder2 : Folder
	{
		private FolderItem _self;

		public Folder2(string path)
		{
			_self = new FolderItem(path);
		}

		public FolderItem Self
		{
			get { return _self; }
		}
	}

	public class FolderItem
	{
		private string _path;

		public FolderItem(string path)
		{
			_path = path;
		}

		public string Path
		{
			get { return _path; }
		}
	}
}
