using System.Drawing;
using BRASATEC.Application.Licensing;          

namespace BRASATEC.Application
{
   /// <summary>
	/// Provides for access to information about the application 
	/// </summary>
	public interface IApplicationInfo
	{
		/// <summary>
		/// Gets the application ID of the application
      /// </summary>
		string AppID { get; }

		/// <summary>
		/// Gets the full name of the application
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets the shortened name of the application
		/// </summary>
		string ShortName { get; }

		/// <summary>
		/// Gets the name of the application's help file
		/// </summary>
		string HelpFile { get; }

		/// <summary>
		/// Gets the name of the application's manual file
		/// </summary>
		string ManualFile { get; }

		/// <summary>
		/// Gets the image to be displayed as the background of the splash screen
		/// </summary>
		Image SplashBackground { get; }

		/// <summary>
		/// Gets the collection of text messages to be displayed in the splash screen
      /// </summary>
		SplashInfoItem[] SplashInfo { get; }
	}
}
