using System;

namespace BrireVel.Common.Plugin
{
//The criteria to match with when loading plugins from an assembly

    [Serializable]
	public enum PluginCriteria{

		//Match for any Interface (non internal and non base interface)
		Interface = 1,

		//Match for any BaseClass derived directly or indirectly from a given base class
		BaseClass = 2,

		//Match for the specific custom attribute to be applied on the plugin class
		CustomAttribute = 3
	}
}
