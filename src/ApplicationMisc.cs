using System.ComponentModel;

namespace BRASATEC.Application
{
	/// <summary>
	/// Determines how errors are displayed.
	/// </summary>
	public enum ErrorDisplayStatus
	{
		Hide = 0,
		ShowChecking = 1,
		Show = 2
	}

	/// <summary>
	/// Type of an error query result.
	/// </summary>
	public enum ErrorQueryType
	{
		Info = 0,
		Warning = 1,
		Error = 2,
		OK = 3
	}

	/// <summary>
	/// Event handler for file status monitoring.
	/// </summary>
	public delegate void FileStatusMonitorHandler( object sender, FileStatusMonitorArgs e );

	/// <summary>
	/// Options for what happens at application startup.
	/// </summary>
	public enum StartupOption
	{
		[Description( "Show Project Wizard" )]
		ProjectWizard = 0,
		[Description( "Load Last Project" )]
		LastProject = 1,
		[Description( "Do nothing" )]
		None = 2
	}

	/// <summary>
	/// Options for checking for web updates.
	/// </summary>
	public enum WebUpdateCheckOptions
	{
		Latest = 0,
		Update = 1,
		Disable = 2
	}
}
