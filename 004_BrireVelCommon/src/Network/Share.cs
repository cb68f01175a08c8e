namespace BrireVel.Common.Network
{
	/// <summary>
	/// A share offered by a server, as NetShareEnum lists it.
	/// </summary>
	public class Share
	{
		private string _server;
		private string _netName;
		private ShareType _shareType;

		public Share(string server, string netName, ShareType shareType)
		{
			_server = server;
			_netName = netName;
			_shareType = shareType;
		}

		public string Server
		{
			get { return _server; }
		}

		public string NetName
		{
			get { return _netName; }
		}

		public ShareType ShareType
		{
			get { return _shareType; }
		}
	}
}
