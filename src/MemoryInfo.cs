using Microsoft.VisualBasic.Devices;

namespace BRASATEC.Application
{
	/// <summary>
	/// Reports the memory available to the process.
	/// </summary>
	public static class MemoryInfo
	{
		/// <summary>
		/// Gets the available virtual memory in bytes.
		/// </summary>
		public static long AvailableVirtualMemory
		{
			get
			{
				return (long)new ComputerInfo().AvailableVirtualMemory;
			}
		}
	}
}
