using System;

namespace BrireVel.Common.Plugin
{
	//Trust level 
	[Serializable]
	public enum PluginTrustLevel
	{
		//Host application has full trust to plugin
		Full = 1,
		//The plugin is loaded in a sandbox and has be semi trusted
		Semi = 2
	}
}
