namespace BrireVel.Common
{
	/// <summary>
	/// Values that represent indexes of the ImageListApplicationsLarge image list.
	/// </summary>
	public enum ImageIndexApplicationsLarge
	{
		/// <summary>Index of the database explorer express icon.</summary>
		DatabaseExplorerExpress		= 0x0000,
		
		/// <summary>Index of the database explorer icon.</summary>
		DatabaseExplorer			= 0x0001,
	};
}
