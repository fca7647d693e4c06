using System.Collections.Generic;

namespace BRASATEC.Application
{
	/// <summary>
	/// Interface for classes that provide status/progress feedback.
	/// </summary>
	public interface IAdvancedStatus : IStatus
	{
		/// <summary>
		/// Advanced helper function for setting display preferences for self-checking items.
		/// </summary>
		/// <param name="enumShowErrorInfo">Determines how the error count will be displayed.</param>
		/// <param name="colErrors">Error list object.  To clear the error list, set to null.</param>
		/// <remarks>
		/// This function has a possible effect on operation - if the errors are showing, and the object is reinitialized,
		/// then the error checking will be performed again automatically.
		/// </remarks>
		void SetShowErrors( ErrorDisplayStatus enumShowErrorInfo, IEnumerable<ErrorQueryInfo> colErrors = null );
	}
}
