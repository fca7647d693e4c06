using System;

namespace BRASATEC.Application
{
	/// <summary>
	/// Event arguments for file status monitoring.
	/// </summary>
	public class FileStatusMonitorArgs : EventArgs
	{
	}
}
