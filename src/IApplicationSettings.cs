using System.Globalization;

namespace BRASATEC.Application
{
	/// <summary>
	/// Applications can implement this interface to support serialized settings.
	/// </summary>
	/// <remarks>
	/// The base program will create a WinForms listbox as a settings dialog.
	/// </remarks>
	public interface IApplicationSettings
	{
		/// <summary>
		/// Set/get the current culture object that was loaded from a settings file
		/// </summary>
		CultureInfo CurrentCulture { get; set; }

		/// <summary>
		/// Set/get the web update check option
		/// </summary>
		WebUpdateCheckOptions UpdateCheckOption { get; set; }

		/// <summary>
		/// Initializes the settings by loading them from a file or other I/O object.
		/// </summary>
		/// <returns>True on success, false on failure or user cancel.</returns>
		/// <remarks>
		/// The returned bool value is checked for application initialization.
		/// </remarks>
		bool Load();

		/// <summary>
		/// Saves the settings to a file or I/O object.
		/// </summary>
		/// <returns>True on success, false on failure or user cancel.</returns>
		bool Save();

		/// <summary>
		/// Gets a setting (property) object.
		/// </summary>
		/// <param name="strSettingName">Power user use only!</param>
		/// <returns>An object of the appropriate type that can be cast.</returns>
		/// <remarks>
		/// This is provided for application-specific use, and may not be supported.
		/// 
		/// Note that the caller can maintain a strongly-typed object reference and use it to modify its properties.
		/// </remarks>
		object GetSetting( string strSettingName );
	}
}
