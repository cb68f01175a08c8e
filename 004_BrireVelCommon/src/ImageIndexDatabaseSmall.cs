namespace BrireVel.Common
{
	/// <summary>
	/// Values that represent indexes of the ImageListDatabaseSmall image list.
	/// </summary>
	public enum ImageIndexDatabaseSmall
	{
		/// <summary>Index of the databases icon.</summary>
		Databases		= 0x0000,

		/// <summary>Index of the database icon.</summary>
		Database		= 0x0001,

		/// <summary>Index of the table icon.</summary>
		Table			= 0x0002,

		/// <summary>Index of the system table icon.</summary>
		SystemTable		= 0x0003,

		/// <summary>Index of the view icon.</summary>
		View			= 0x0004,

		/// <summary>Index of the stored procedure icon.</summary>
		StoredProcedure	= 0x0005,
		
		/// <summary>Index of the backup icon.</summary>
		Backup			= 0x0006,
		
		/// <summary>Index of the restore icon.</summary>
		Restore			= 0x0007,
		
		/// <summary>Index of the optimize icon.</summary>
		Optimize		= 0x0008,

		/// <summary>Index of the database wizard icon.</summary>
		DatabaseWizard	= 0x0009
	};
}
