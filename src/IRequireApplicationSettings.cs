namespace BRASATEC.Application
{
	/// <summary>
	/// Holds the application settings.  To be added as a feature (maybe only to a few classes) if needed.
	/// </summary>
	public interface IRequireApplicationSettings
	{
		/// <summary>
		/// Called by the UI manager after loading to provide a reference to the app settings.
		/// </summary>
		IApplicationSettings ApplicationSettings { set; }
	}
}
