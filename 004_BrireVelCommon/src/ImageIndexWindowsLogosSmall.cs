namespace BrireVel.Common
{
	/// <summary>
	/// Values that represent indexes of the ImageListWindowsLogosSmall image list.
	/// </summary>
	public enum ImageIndexWindowsLogosSmall
	{
		/// <summary>Index of the Microsoft Office 2000 icon.</summary>
		Office2000			= 0x0000,
		
		/// <summary>Index of the Microsoft Office XP icon.</summary>
		OfficeXP			= 0x0001,

		/// <summary>Index of the Microsoft Office 2003 icon.</summary>
		Office2003			= 0x0002,

		/// <summary>Index of the flying windows icon.</summary>
		GenericWindows		= 0x0003
	};
}
