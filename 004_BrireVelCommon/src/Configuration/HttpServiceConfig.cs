/*
 * Managed mirrors of the HTTP Server API configuration types used by the NativeMethods calls for
 * URL ACL reservations. A KEY holds the URL prefix and a PARAM holds the string security
 * descriptor, both marshalled as wide-string pointers. A QUERY adds the query type and dwToken,
 * the index stepped through with HttpServiceConfigQueryNext. Enum values count from 0 and must
 * keep their order.
 */
using System.Runtime.InteropServices;

namespace BrireVel.Common.Configuration
{
	internal enum HTTP_SERVICE_CONFIG_ID
	{
		HttpServiceConfigIPListenList = 0,
		HttpServiceConfigSSLCertInfo,
		HttpServiceConfigUrlAclInfo,
		HttpServiceConfigMax
	}

	internal enum HTTP_SERVICE_CONFIG_QUERY_TYPE
	{
		HttpServiceConfigQueryExact = 0,
		HttpServiceConfigQueryNext,
		HttpServiceConfigQueryMax
	}

	internal struct HTTP_SERVICE_CONFIG_URLACL_QUERY
	{
		public HTTP_SERVICE_CONFIG_QUERY_TYPE QueryDesc;
		public HTTP_SERVICE_CONFIG_URLACL_KEY KeyDesc;
		public uint dwToken;
	}

	internal struct HTTP_SERVICE_CONFIG_URLACL_SET
	{
		public HTTP_SERVICE_CONFIG_URLACL_KEY KeyDesc;
		public HTTP_SERVICE_CONFIG_URLACL_PARAM ParamDesc;
	}

	internal struct HTTP_SERVICE_CONFIG_URLACL_KEY
	{
		[MarshalAs(UnmanagedType.LPWStr)]
		public string pUrlPrefix;
	}

	internal struct HTTP_SERVICE_CONFIG_URLACL_PARAM
	{
		[MarshalAs(UnmanagedType.LPWStr)]
		public string pStringSecurityDescriptor;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	internal struct HTTPAPI_VERSION
	{
		public ushort HttpApiMajorVersion;
		public ushort HttpApiMinorVersion;
	}
}
