using System.Collections.Generic;

namespace BRASATEC.Application
{
	/// <summary>
	/// Interface that should be used by classes that have error queries.
	/// </summary>
	public interface ISupportErrorQueries
	{
		/// <summary>
		/// Gets the error queries for a project object.
		/// </summary>
		/// <param name="obj">
		/// If null, all available errors are returned, otherwise an enumerable of errors for the supplied object is returned.
		/// Note that the UI manager handles running queries in the UI based solely on the checkbox tree structure,
		/// and matches up process objects' errors by using their addresses as unique IDs.
		/// </param>
		/// <returns>An enumerable containing ErrorQueryInfo objects.</returns>
		IEnumerable<ErrorQueryInfo> QueryErrors( object obj = null );
	}
}
