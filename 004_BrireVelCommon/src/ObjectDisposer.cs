using System;
using System.Collections;
using System.Windows.Forms;

namespace BrireVel.Common
{
	/// <summary>
	/// Disposes objects later, on the next Application.Idle of the thread that queued them
	/// (ObjectDisposerMode.DisposeOnIdle), for objects that are still in use when they are handed over.
	/// </summary>
	public class ObjectDisposer
	{
		private static Queue _objects = new Queue();
		private static bool _waitingForIdle;

		public static void AddObject(object obj)
		{
			lock (_objects)
			{
				_objects.Enqueue(obj);
				if (!_waitingForIdle)
				{
					_waitingForIdle = true;
					Application.Idle += OnIdle;
				}
			}
		}

		private static void OnIdle(object sender, EventArgs e)
		{
			Application.Idle -= OnIdle;
			lock (_objects)
			{
				_waitingForIdle = false;
				while (_objects.Count > 0)
				{
					IDisposable disposable = _objects.Dequeue() as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
		}
	}
}
