namespace BrireVel.Common
{
	/// <summary>
	/// Values that represent indexes of the ImageListEditorsSmall image list.
	/// </summary>
	public enum ImageIndexEditorsSmall
	{
		/// <summary>Index of the object editor icon.</summary>
		Editor		= 0x0000,
		
		/// <summary>Index of the query editor icon.</summary>
		QueryEditor	= 0x0001,

		/// <summary>Index of the script editor icon.</summary>
		ScriptEditor	= 0x0002
	};
}
