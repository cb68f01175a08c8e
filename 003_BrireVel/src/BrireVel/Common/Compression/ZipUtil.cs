using System;
using System.IO;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip;

namespace BrireVel.Common.Compression
{
	/// <summary>
	/// Folder zip helpers built on SharpZipLib.
	/// </summary>
	public static class ZipUtil
	{
		/// <summary>
		/// The archive is created inside the input folder, so outputPathAndFile is a name relative
		/// to that folder.
		/// </summary>
		public static void ZipFiles(string inputFolderPath, string outputPathAndFile, string password) 
		{
			ArrayList ar = GenerateFileList(inputFolderPath); // generate file list
			// Entry names keep the input folder's own name. For C:\a\data, trimLength is 5, so
			// C:\a\data\x.txt is stored as data\x.txt.
			int trimLength= (Directory.GetParent(inputFolderPath)).ToString().Length;
			trimLength+=1;
			// The file list is made before the archive is created, so a new archive does not list
			// itself; one of the same name left by an earlier run is skipped below.
			// File.Create truncates an existing file of the same name.
			string zipPathAndFile = Path.GetFullPath(inputFolderPath+"\\"+outputPathAndFile);
			using (ZipOutputStream s = new ZipOutputStream(File.Create(zipPathAndFile))) // create zip stream
			{
				if (password != null && password !=string.Empty)
					s.Password = password;
				s.SetLevel(9); // maximum compression
				ZipEntry entry;
				foreach (string file in ar)  // for each file, generate a zipentry
				{
					if (string.Compare(Path.GetFullPath(file), zipPathAndFile, StringComparison.OrdinalIgnoreCase) == 0)
						continue;
					// Entries ending in a slash become empty directory entries and no data is written
					// for them.
					entry =new ZipEntry(file.Remove(0,trimLength));
					s.PutNextEntry(entry);
					if (!file.EndsWith("/")) 
					{
						using (FileStream fs = File.OpenRead(file))
						{
							// Whole files are read into memory, so the file size is limited by available
							// memory and array bounds.
							byte[] buffer = new byte[fs.Length];
							fs.Read(buffer, 0, buffer.Length);
							fs.Close();
							s.Write(buffer,0,buffer.Length);
						}
					}
				}
				s.Finish();
				s.Close();
			}
		}
    
		/// <summary>
		/// Returns file paths depth first, plus a trailing-slash marker for each completely empty
		/// directory so that it survives in the archive.
		/// </summary>
		private static ArrayList GenerateFileList(string Dir) 
		{
			ArrayList fils = new ArrayList();
			bool Empty = true;
			foreach (string file in Directory.GetFiles(Dir)) // add each file in directory
			{
				fils.Add(file);
				Empty = false;
			}  
			if (Empty) 
			{
				if (Directory.GetDirectories(Dir).Length == 0) // if directory is completely empty, add it
				{
					fils.Add(Dir+"/");
				}
			}

			foreach (string dirs in Directory.GetDirectories(Dir)) // recursive
			{
				foreach (object obj in GenerateFileList(dirs)) 
				{
					fils.Add(obj);}
			}
			return fils; // return file list
		}


		/// <summary>
		/// Extracts every entry into outputFolder and optionally deletes the archive afterwards.
		/// </summary>
		public static void UnZipFiles(string zipPathAndFile, string outputFolder, string password, bool deleteZipFile)
		{
			using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipPathAndFile)))
			{
				if (password != null && password != string.Empty)
					s.Password = password;
				ZipEntry theEntry;
				while ((theEntry = s.GetNextEntry()) != null) 
				{
					String directoryName = outputFolder;
					// Entries whose name has no file part, meaning directory entries, are skipped.
					String fileName = Path.GetFileName(theEntry.Name);
					// create directory
					if (directoryName != "" && !Directory.Exists(directoryName)) 
					{
						Directory.CreateDirectory(directoryName);
					}
					// Any entry whose name contains ".ini" anywhere is skipped, not only files with
					// that extension.
					if (fileName != String.Empty && theEntry.Name.IndexOf(".ini") < 0) 
					{
						String fullPath = directoryName + "\\" + theEntry.Name;

						//Remove empty spaces
						fullPath = fullPath.Replace(@"\ ", @"\");

						// keep extracted files inside the output folder
						String basePath = Path.GetFullPath(directoryName + "\\");
						// Entries whose resolved path falls outside the output folder are skipped, so
						// "..\" names cannot write elsewhere.
						String targetPath = Path.GetFullPath(fullPath);
						if (!targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
							continue;

						String fullDirPath = Path.GetDirectoryName(fullPath);
						if (!Directory.Exists(fullDirPath)) 
							Directory.CreateDirectory(fullDirPath);
						// Overwrites existing files.
						using (FileStream streamWriter = File.Create(fullPath))
						{
							int size = 2048;
							byte[] data = new byte[2048];
							while (true)
							{
								// Reading past the end of the current entry returns 0, which ends this
								// copy loop.
								size = s.Read(data, 0, data.Length);
								if (size > 0)
								{
									streamWriter.Write(data, 0, size);
								}
								else
								{
									break;
								}
							}
							streamWriter.Close();
						}
					}
				}
				s.Close();
			}

			// Deletion happens only after the stream is closed, because an open file cannot be
			// deleted.
			if (deleteZipFile)
				File.Delete(zipPathAndFile);
		}
	}
}
