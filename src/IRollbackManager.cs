namespace BRASATEC.Application
{
   /// <summary>
	/// Interface to the RollbackManager object
   /// </summary>
   public interface IRollbackManager
   {
      /// <summary>
		/// Raised when a command is undone
		/// </summary>
		event RollbackEventHandler CommandUndone;

		/// <summary>
		/// Raised when a command is redone
		/// </summary>
		event RollbackEventHandler CommandRedone;

		/// <summary>
		/// Adds a command and identifying information
		/// </summary>
		void AddCommand(string strFunction, object objOldValue, object objNewValue, string strDescription);
   }

	/// <summary>
	/// Defines the signature of all event handler functions for this event
	/// </summary>
	public delegate void RollbackEventHandler(RollbackEventArgs arg);
}
