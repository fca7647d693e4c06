using System;

namespace BRASATEC.Application
{
	/// <summary>
	/// Event arguments for the DirtyChanged event.
	/// </summary>
	public class DirtyEventArgs : EventArgs
	{
	}
}
