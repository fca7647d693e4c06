namespace BRASATEC.Application
{
	/// <summary>
	/// Interface for classes that provide status/progress feedback.
	/// </summary>
	public interface IStatus : IProgressMeter
	{
		/// <summary>
		/// Sets the default status message in the interface which will be shown whenever no other status message is set.
		/// </summary>
		/// <param name="strMsg">A status message.</param>
		void SetDefaultMessage( string strMsg );

		/// <summary>
		/// Restores the default status message, which may be set to empty.
		/// </summary>
		void RestoreDefaultMessage();

		/// <summary>
		/// Gets the status message.
		/// </summary>
		/// <returns>The current status message.</returns>
		string GetMessage();

		/// <summary>
		/// Sets the status message.
		/// </summary>
		/// <param name="strMsg">A status message.</param>
		void SetMessage( string strMsg );

		/// <summary>
		/// Sets a formatted status message (should preserve threshold behavior).
		/// </summary>
		/// <param name="strFormat">A composite formatting string.</param>
		/// <param name="oParams">Params to apply to the format control values.</param>
		void SetMessage( string strFormat, params object[] oParams );
	}
}
