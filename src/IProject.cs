namespace BRASATEC.Application
{
	public interface IProject : ISupportErrorQueries
	{
		/// <summary>
		/// The location of the IProjectUI object that manages this project.
		/// </summary>
		/// <remarks>
		/// Most applications will set this in the UI manager's GetNewProject function.
		/// </remarks>
		string UILocation { get; set; }

		/// <summary>
		/// Gets the filename for the project, not including the path.
		/// </summary>
		/// <returns></returns>
		string GetProjectFileName();

		/// <summary>
		/// Gets the path to the project file, not including the filename.
		/// </summary>
		/// <returns></returns>
		string GetProjectPath();

		/// <summary>
		/// Gets the notes for the project from a project object that implements the ISupportNotes interface.
		/// </summary>
		/// <returns>String containing the notes for the project.</returns>
		string GetNotes();

		/// <summary>
		/// Sets the notes for the project, if the project object implements the ISupportNotes interface.
		/// </summary>
		/// <param name="strNotes">String to use as the notes for the project.</param>
		/// <returns>True on success, false if notes are not supported or if there is an error doing the set.</returns>
		bool SetNotes( string strNotes );

		/// <summary>
		/// Used to save the project to a new location and set the filename to the new location.
		/// </summary>
		/// <param name="strNewProjectFile">Full name of the new project file</param>
		/// <returns></returns>
		bool SaveAs( string strNewProjectFile );

		/// <summary>
		/// Used for saving a project to the current path/file.
		/// </summary>
		/// <param name="request">An optional request object</param>
		/// <returns>True on success, null on cancel (for UIs that don't support cancel, return one of 
		/// the two remaining options), and false for any type of failure.</returns>
		/// <remarks>
		/// If request is null, or the save is not successful, then no message is reported.
		/// </remarks>
		bool? Save( IUserInteraction request = null );
	}
}
