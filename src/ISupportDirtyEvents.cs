namespace BRASATEC.Application
{
	/// <summary>
	/// Event handler responsible for responding to a project modifying event with respect to a memory dirty state.
	/// </summary>
	public delegate void DirtyEventHandler( object sender, DirtyEventArgs e );

	/// <summary>
	/// Interface supported by objects that support a modified/dirty state for auto-save and change detection purposes.
	/// </summary>
	public interface ISupportDirtyEvents
	{
		/// <summary>
		/// The DirtyChanged event, raised when the infrastructure uses SetDirty with a different state.
		/// </summary>
		event DirtyEventHandler DirtyChanged;

		/// <summary>
		/// Gets the dirty flag for an object.
		/// </summary>
		bool IsDirty { get; }

		/// <summary>
		/// Sets the IsDirty flag (called by supported ancestors).
		/// </summary>
		void SetDirty();

		/// <summary>
		/// Clears the IsDirty flag (called by objects that support dirty detection).
		/// </summary>
		void ClearDirty();
	}
}
