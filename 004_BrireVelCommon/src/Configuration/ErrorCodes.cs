/*
 * Win32 error code constants for checking native call results in this namespace.
 */
namespace BrireVel.Common.Configuration
{
	internal static class ErrorCodes
	{
		public const int NOERROR = 0;
		public const int ERROR_ALREADY_EXISTS = 183;
		public const int ERROR_INSUFFICIENT_BUFFER = 122;
		public const int ERROR_NO_MORE_ITEMS = 259;
	}
}
