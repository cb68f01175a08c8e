/*
 * Extends IPrincipal with checks against several roles at once and integer role identifiers.
 */
using System.Security;
using System.Security.Principal;

namespace BrireVel.Common.Security 
{
	public interface IPrincipalEx : IPrincipal
	{
		bool IsInAllRoles(params string[] roles);
		bool IsInAnyRoles(params string[] roles);
		string GetRoles();
		bool IsInRole(int role) ;
		int PrivateRole{ get;}
	}

}
