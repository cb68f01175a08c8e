/*
 * Selects whether objects are disposed on idle or on another thread.
 */
namespace BrireVel.Common
{
	public enum ObjectDisposerMode
	{
		DisposeOnIdle,
		DisposeOnOtherThread
	}
}
