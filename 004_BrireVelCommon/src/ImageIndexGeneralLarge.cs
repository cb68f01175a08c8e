namespace BrireVel.Common
{
	/// <summary>
	/// Values that represent indexes of the ImageListGeneraLarge image list.
	/// </summary>
	public enum ImageIndexGeneralLarge
	{
		/// <summary>Index of the folder icon.</summary>
		Folder				= 0x0000,
		
		/// <summary>Index of the folder open icon.</summary>
		FolderOpen			= 0x0001,

		/// <summary>Index of the new icon.</summary>
		New					= 0x0002,

		/// <summary>Index of the objects icon.</summary>
		Objects				= 0x0003,

		/// <summary>Index of the object icon.</summary>
		Object				= 0x0004,

		/// <summary>Index of the download icon.</summary>
		Download			= 0x0005,
	};
}
