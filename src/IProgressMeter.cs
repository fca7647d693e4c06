namespace BRASATEC.Application
{
	/// <summary>
	/// Interface for an object that provides a progress meter.
	/// </summary>
	public interface IProgressMeter
	{
		/// <summary>
		/// Called before using the object.
		/// </summary>
		void Begin();

		/// <summary>
		/// Called after using the object.
		/// </summary>
		void End();

		/// <summary>
		/// Called to enable or disable the visual user interface which displays progress (but doesn't change the UI).
		/// </summary>
		/// <param name="bEnable">True to enable, false to disable</param>
		/// <remarks>
		/// Used for disabling progress display in common use scenarios, such as when repeatedly updating.
		/// </remarks>
		void EnableVisualProgress( bool bEnable );

		/// <summary>
		/// Called to enable or disable a user cancel button (and any other UI components, like a related progress indicator)
		/// </summary>
		/// <param name="bEnable">True to enable, false to disable</param>
		/// <returns>Returns the previous state.</returns>
		bool EnableCancel( bool bEnable );

		/// <summary>
		/// Called to set the min, max and increment values for the meter.
		/// </summary>
		/// <param name="iMin">Minimum</param>
		/// <param name="iMax">Maximum</param>
		/// <param name="iIncrement">Increment</param>
		void SetParameters( int iMin, int iMax, int iIncrement = 1 );

		/// <summary>
		/// Called to set the position of the meter to an index within the min/max range.
		/// </summary>
		/// <param name="iPosition">Position to indicate</param>
		/// <param name="strMsg">Message to display (optional).</param>
		void SetPosition( int iPosition, string strMsg = "" );

		/// <summary>
		/// Called to increment the meter by the pre-set increment.
		/// </summary>
		/// <param name="strMsg">Message to display (optional).</param>
		void IncrementPosition( string strMsg = "" );

		/// <summary>
		/// Does the callback to the UI to allow for a user cancel button to be pressed.
		/// </summary>
		/// <returns>True if the user pressed cancel, else false.</returns>
		bool CheckForCancel();
	}
}
