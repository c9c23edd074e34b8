/*
 * Empty event data that signals a start and carries no values.
 */
using System;

namespace Quarizo.Core
{
	public class StartedEventArgs : EventArgs
	{
		public StartedEventArgs ()
		{
		}
	}
}
