using System;

namespace BRASATEC.Application
{
	/// <summary>
	/// Configuration options for memory management.
	/// </summary>
	[Obsolete( "This has been deprecated in favor of memory-mapped I/O" )]
	public enum MemoryManagementScheme
	{
		/// <summary>
		/// Memory management is used, and IDL Envi chooses an optimal size.
		/// </summary>
		Automatic,

		/// <summary>
		/// Memory management is used, and the user chooses a size for the parameters given.
		/// </summary>
		Manual
	}


	/// <summary>
	/// Allows management of the VDEXHANDLE memory used for sample transfers from IDL.
	/// </summary>
	/// <remarks>
	/// This interface is meant to have the same interface on all applications that implement it.
	/// </remarks>
	[Obsolete( "This has been deprecated in favor of memory-mapped I/O" )]
	public interface IMemoryManagement
	{
		/// <summary>
		/// Sets/returns the type of memory management to use
		/// </summary>
		MemoryManagementScheme MemoryScheme { get; set; }

		/// <summary>
		/// Returns a set of possible manual memory size options.
		/// </summary>
		string[] ManualSizeList { get; }

		/// <summary>
		/// Gets the actual amount of memory that was allocated for the requested sample counts.
		/// </summary>
		/// <param name="astrRequestedSizes">An array of the same size as ManualSizeList containing the desired sample counts.</param>
		/// <returns>An array of memory size allocations in bytes</returns>
		int[] GetManualSizes( params string[] astrRequestedSizes );

		/// <summary>
		/// Sets the memory allocation for each interatively-set sample count parameter.
		/// </summary>
		/// <param name="astrRequestedSizes">An array of sample parameter names</param>
		/// <param name="aiSizes">An array of memory allocation values in bytes corresponding to the sample counts</param>
		/// <remarks>
		/// IMPLEMENTATION NOTE: All application providers that implement this interface are expected to
		/// use a case-insensitive string comparison to validate astrRequestedSizes elements.
		/// </remarks>
		void SetManualSizes( string[] astrRequestedSizes, int[] aiSizes );
	}
}
