using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using BrireVel.Common.Branding;
using BrireVel.Common.WMI;

namespace BrireVel.Common
{
    /// <summary>
    /// File, folder, text and image helpers shared by the suite.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Appends text to a file, creating the file when it is missing.
        /// </summary>
        public static void AppendStringToFile(string path, string text)
        {
            File.AppendAllText(path, text);
        }

        /// <summary>
        /// Writes text to a file, replacing any earlier content.
        /// </summary>
        public static void SaveStringToFile(string path, string text)
        {
            File.WriteAllText(path, text);
        }

        public static WMIHelpers.SetPermisionsReturnCode SetFolderPermissionsToEveryOne(string folderName)
        {
            return FolderOperations.SetFolderPermisionsForEveryOne(folderName);
        }

        /// <summary>
        /// The product's folder under the user's application data, created when missing.
        /// </summary>
        public static string GetApplicationDataFolder()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), BrandingManager.GetBranding().ProductName);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Escapes text for RTF: backslashes and braces are escaped, and every character above 127
        /// becomes \uN? with N its signed 16-bit value. Line breaks are left as they are.
        /// </summary>
        public static string ConvertUnicodeTextToRtf(string text)
        {
            StringBuilder rtf = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                    rtf.Append('\\').Append(c);
                else if (c > 127)
                    rtf.Append("\\u").Append((short)c).Append('?');
                else
                    rtf.Append(c);
            }
            return rtf.ToString();
        }

        /// <summary>
        /// The image stored in the buffer. The stream stays open, as GDI+ needs it for the image's life.
        /// </summary>
        public static Image GetImageFromBuffer(byte[] buffer)
        {
            return Image.FromStream(new MemoryStream(buffer));
        }

        /// <summary>
        /// Without keepAspectRatio the result is exactly width x height; with it the image is fitted inside
        /// that box.
        /// </summary>
        public static Bitmap ResizeBitmap(Bitmap bitmap, int width, int height, bool keepAspectRatio)
        {
            if (keepAspectRatio)
            {
                double scale = Math.Min((double)width / bitmap.Width, (double)height / bitmap.Height);
                width = Math.Max(1, (int)Math.Round(bitmap.Width * scale));
                height = Math.Max(1, (int)Math.Round(bitmap.Height * scale));
            }

            Bitmap result = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(bitmap, 0, 0, width, height);
            }
            return result;
        }

        /// <summary>
        /// The image at the given width, its aspect ratio kept.
        /// </summary>
        public static Bitmap ResizeBitmap(Image image, int width)
        {
            int height = Math.Max(1, (int)Math.Round((double)image.Height * width / image.Width));
            using (Bitmap bitmap = new Bitmap(image))
            {
                return ResizeBitmap(bitmap, width, height, false);
            }
        }
    }
}
