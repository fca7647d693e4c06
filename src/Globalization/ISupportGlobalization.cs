namespace BRASATEC.Application.Globalization
{
	/// <summary>
	/// A interface to mark objects as being able to utilize the GlobalizationManager from AldeTix.
	/// </summary>
	public interface ISupportGlobalization
	{
		/// <summary>
		/// Provides a tagged identifier for a given control. Irrelevant for more fully built objects, may
		/// be needed for objects like ListViews and TreeNodes.
		/// </summary>
		string GlobalizationTag
		{
			get;
			set;
		}

		/// <summary>
		/// Core method to all Globalization Services.
		/// </summary>
		/// <param name="oManager">The globalization manager supplying the text.</param>
		void GetGlobalizationInfo(IGlobalizationManager oManager);
	}
}
