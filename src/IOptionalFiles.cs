using System.Collections.Generic;

namespace BRASATEC.Application
{
	/// <summary>
	/// Handler for an operation on a file
	/// </summary>
	public delegate void FileOperationHandler( string strFileName );

	/// <summary>
	/// Allows saving/loading of optional filenames together in a project, so that they will not
	/// appear to be missing when the project is loaded.
	/// </summary>
	public interface IOptionalFiles
	{
		/// <summary>
		/// Returns an enumerable of the filenames that may be optional.
		/// </summary>
		IEnumerable<string> Files { get; }

		/// <summary>
		/// Returns a dictionary of the filenames with an associated bool indicating whether or not operations may use it.
		/// </summary>
		IDictionary<string, bool> FileOptions { get; }

		/// <summary>
		/// Gets the option (bool indicator) for a filename
		/// </summary>
		/// <param name="strFile">Filename</param>
		/// <returns>True if file is used in operations, else false</returns>
		bool GetFileOption( string strFile );

		/// <summary>
		/// Sets the option (bool indicator) for a filename
		/// </summary>
		/// <param name="strFile">Filename</param>
		/// <param name="bInclude">True if file is to be used in operations, else false</param>
		void SetFileOption( string strFile, bool bInclude );

		/// <summary>
		/// Set multiple file options
		/// </summary>
		/// <param name="options">Dictionary of filenames and bool values</param>
		void SetFileOptions( IDictionary<string, bool> options );
	}
}
