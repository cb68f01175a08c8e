// Stand-in for Narbware's system image list, a third-party library that is not served: the members
// that UtilsForms uses, done with System.Drawing. File-type icons are the icons associated with a file
// of that type; embedded resources are found by name in the loaded assemblies.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Narbware
{
	public enum IconSize
	{
		Small = 16,
		Large = 32
	}

	public class Imagelist
	{
		public static void AddIconOfFileExt(string fileExtension, ImageList destinationImagelist)
		{
			AddIconOfFileExt(fileExtension, IconSize.Small, false, false, false, destinationImagelist);
		}

		/// <summary>
		/// Adds the icon associated with files of the extension. This stand-in has one icon per file
		/// type, so the selected, open and link-overlay states are drawn as the plain icon.
		/// </summary>
		public static void AddIconOfFileExt(string fileExtension, IconSize size, bool selected, bool open, bool linkOverlay, ImageList destinationImagelist)
		{
			string sample = Path.Combine(Path.GetTempPath(), "filetype" + (fileExtension.StartsWith(".") ? fileExtension : "." + fileExtension));
			if (!File.Exists(sample))
			{
				File.WriteAllBytes(sample, new byte[0]);
			}
			using (Icon icon = Icon.ExtractAssociatedIcon(sample))
			using (Icon sized = new Icon(icon, (int)size, (int)size))
			{
				destinationImagelist.Images.Add(sized);
			}
		}

		/// <summary>
		/// Adds the image or icon embedded in a loaded assembly under resourceName, or under a name
		/// ending with "." + resourceName.
		/// </summary>
		public static void AddEmbeddedResource(string resourceName, ImageList destinationImagelist)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic)
				{
					continue;
				}
				foreach (string name in assembly.GetManifestResourceNames())
				{
					if (name == resourceName || name.EndsWith("." + resourceName))
					{
						using (Stream stream = assembly.GetManifestResourceStream(name))
						{
							if (name.ToLower().EndsWith(".ico"))
							{
								destinationImagelist.Images.Add(new Icon(stream));
							}
							else
							{
								destinationImagelist.Images.Add(new Bitmap(stream));
							}
						}
						return;
					}
				}
			}
			throw new ArgumentException("No embedded resource named " + resourceName, "resourceName");
		}

		public static void AddFromImage(Image sourceImage, ImageList destinationImagelist)
		{
			destinationImagelist.Images.Add(sourceImage);
		}

		public static void AddFromImage(Icon sourceIcon, ImageList destinationImagelist)
		{
			destinationImagelist.Images.Add(sourceIcon);
		}

		public static Icon ExtractIcon(string filePath, bool large)
		{
			IconSize size = large ? IconSize.Large : IconSize.Small;
			using (Icon icon = Icon.ExtractAssociatedIcon(filePath))
			{
				return new Icon(icon, (int)size, (int)size);
			}
		}
	}
}
