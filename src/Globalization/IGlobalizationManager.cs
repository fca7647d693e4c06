using System;

namespace BRASATEC.Application.Globalization
{
	/// <summary>
	/// Provides a common interface to the GlobalizationManager class.
	/// </summary>
	public interface IGlobalizationManager
	{
		/// <summary>
		/// This property holds the name of the application set to the globalization manager.
		/// </summary>
		string Application
		{
			get;
		}

		/// <summary>
		/// This property holds the language type set to the globalization manager.
		/// </summary>
		string Language
		{
			get;
		}

		/// <summary>
		/// Generate a string tag from the strTag and strElement arguments and retrieves the value
		/// relating to that tag from the resource manager.
		/// </summary>
		/// <param name="strTag">String containing the Name of the Form being used.</param>
		/// <param name="strElement">String containing the Name of the element being used.</param>
		/// <returns>String containing the value stored in the language file attached to the GlobalizationManager.</returns>
		string GetTagText(string strTag, string strElement);

		/// <summary>
		/// Retrieve the tag designated by strTag from the resource manager.
		/// </summary>
		/// <param name="strTag">String containing the key for the element of the resource just retreiving.</param>
		/// <returns>String containing the specific string asociated to the tag in the XML language file.</returns>
		string GetTagText(string strTag);

	}
}
