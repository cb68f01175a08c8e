namespace BrireVel.Common
{
	/// <summary>
	/// Values that represent indexes of the ImageListGeneraSmall image list.
	/// </summary>
	public enum ImageIndexGeneralSmall
	{
		/// <summary>Index of the refresh icon.</summary>
		Refresh				= 0x0000,
		
		/// <summary>Index of the open in new window icon.</summary>
		OpenInNewWindow		= 0x0001,
		
		/// <summary>Index of the forward icon.</summary>
		Forward				= 0x0002,
		
		/// <summary>Index of the backward icon.</summary>
		Backward			= 0x0003,

		/// <summary>Index of the move up icon.</summary>
		MoveUp				= 0x0004,
		
		/// <summary>Index of the show tree icon.</summary>
		ShowTree			= 0x0005,

		/// <summary>Index of the show tasks icon.</summary>
		ShowTasks			= 0x0006,

		/// <summary>Index of the delete icon.</summary>
		Delete				= 0x0007,

		/// <summary>Index of the properties icon.</summary>
		Properties			= 0x0008,

		/// <summary>Index of the grid icon.</summary>
		Grid				= 0x0009,

		/// <summary>Index of the run icon.</summary>
		Run					= 0x000a,

		/// <summary>Index of the save icon.</summary>
		Save				= 0x000b,
		
		/// <summary>Index of the save as icon.</summary>
		SaveAs				= 0x000c,
		
		/// <summary>Index of the print preview icon.</summary>
		PrintPreview		= 0x000d,
		
		/// <summary>Index of the print icon.</summary>
		Print				= 0x000e,

		/// <summary>Index of the print setup icon.</summary>
		PrintSetup			= 0x000f,

		/// <summary>Index of the folder icon.</summary>
		Folder				= 0x0010,
		
		/// <summary>Index of the folder open icon.</summary>
		FolderOpen			= 0x0011,

		/// <summary>Index of the file open icon.</summary>
		FileOpen			= 0x0012,
		
		/// <summary>Index of the class icon.</summary>
		Class				= 0x0013,

		/// <summary>Index of the base table icon.</summary>
		BaseTable			= 0x0014,
		
		/// <summary>Index of the base row icon.</summary>
		BaseRow				= 0x0015,
		
		/// <summary>Index of the view icon.</summary>
		View				= 0x0016,

		/// <summary>Index of the edit icon.</summary>
		Edit				= 0x0017,

		/// <summary>Index of the new icon.</summary>
		New					= 0x0018,

		/// <summary>Index of the objects icon.</summary>
		Objects				= 0x0019,

		/// <summary>Index of the object icon.</summary>
		Object				= 0x001a,

		/// <summary>Index of the report icon.</summary>
		Report				= 0x001b,

		/// <summary>Index of the home icon.</summary>
		Home				= 0x001c,

		/// <summary>Index of the download icon.</summary>
		Download			= 0x001d,
	};
}
