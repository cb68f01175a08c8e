/*
 * P/Invoke declarations for httpapi.dll; HttpInitialize must come before the configuration calls
 * and HttpTerminate after them, with matching flags. Each call returns a Win32 error code as uint,
 * to be compared with ErrorCodes. HttpQueryServiceConfiguration is usually called first with a
 * small buffer to get ERROR_INSUFFICIENT_BUFFER and the needed length in pReturnLength, then again
 * with a buffer of that size.
 */
using System;
using System.Runtime.InteropServices;

namespace BrireVel.Common.Configuration
{
	internal static class NativeMethods
	{
		[DllImport("httpapi.dll", SetLastError = true)]
		public static extern uint HttpQueryServiceConfiguration(
			IntPtr ServiceIntPtr,
			HTTP_SERVICE_CONFIG_ID ConfigId,
			IntPtr pInputConfigInfo,
			int InputConfigInfoLength,
			IntPtr pOutputConfigInfo,
			int OutputConfigInfoLength,
			[Optional] out int pReturnLength,
			IntPtr pOverlapped);

		[DllImport("httpapi.dll", SetLastError = true)]
		public static extern uint HttpSetServiceConfiguration(
			IntPtr ServiceIntPtr,
			HTTP_SERVICE_CONFIG_ID ConfigId,
			IntPtr pConfigInformation,
			int ConfigInformationLength,
			IntPtr pOverlapped);

		[DllImport("httpapi.dll", SetLastError = true)]
		public static extern uint HttpDeleteServiceConfiguration(
			IntPtr ServiceIntPtr,
			HTTP_SERVICE_CONFIG_ID ConfigId,
			IntPtr pConfigInformation,
			int ConfigInformationLength,
			IntPtr pOverlapped);

		[DllImport("httpapi.dll", SetLastError = true)]
		public static extern uint HttpInitialize(
			HTTPAPI_VERSION Version,
			uint Flags,
			IntPtr pReserved);

		[DllImport("httpapi.dll", SetLastError = true)]
		public static extern uint HttpTerminate(
			uint Flags,
			IntPtr pReserved);
	}
}
