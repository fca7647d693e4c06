using System;
using System.ComponentModel;


namespace BRASATEC.Application
{
	/// <summary>
	/// User interaction message box message types
	/// </summary>
	public enum UserInteractionOptions
	{
		[Description( "The message box contains Abort, Retry, and Ignore buttons." )]
		AbortRetryIgnore,
		[Description( "The message box contains an OK button." )]
		OK,
		[Description( "The message box contains OK and Cancel buttons." )]
		OKCancel,
		[Description( "The message box contains Retry and Cancel buttons." )]
		RetryCancel,
		[Description( "The message box contains Yes and No buttons." )]
		YesNo,
		[Description( "The message box contains Yes, No, and Cancel buttons." )]
		YesNoCancel
	}

	/// <summary>
	/// User interaction message box image types
	/// </summary>
	public enum UserInteractionImage
	{
		[Description( "The message box contains a symbol consisting of white X in a circle with a red background." )]
		Error,
		[Description( "The message box contains a symbol consisting of a lowercase letter i in a circle." )]
		Information,
		[Description( "No icon is displayed." )]
		None,
		[Description( "The message box contains a symbol consisting of a question mark in a circle." )]
		Question,
		[Description( "The message box contains a symbol consisting of an exclamation point in a triangle with a yellow background." )]
		Warning
	}

	/// <summary>
	/// User interaction message box return values
	/// </summary>
	public enum UserInteractionResult
	{
		[Description( "The return value is Abort (usually sent from a button labeled Abort)." )]
		Abort,
		[Description( "The return value is Cancel (usually sent from a button labeled Cancel)." )]
		Cancel,
		[Description( "The return value is Ignore (usually sent from a button labeled Ignore)." )]
		Ignore,
		[Description( "The return value is No (usually sent from a button labeled No)." )]
		No,
		[Description( "The return value is OK (usually sent from a button labeled OK)." )]
		OK,
		[Description( "The return value is Retry (usually sent from a button labeled Retry)." )]
		Retry,
		[Description( "The return value is Yes (usually sent from a button labeled Yes)." )]
		Yes
	}

	/// <summary>
	/// Interface that serves as an abstraction between lower levels (such as UI plugins) and user interaction.  
	/// The UI manager object implements this interface (and all windows/dialogs produce messages through calls to this interface).
	/// </summary>
	public interface IUserInteraction
	{
		/// <summary>
		/// Requests an interaction with the user with caption and message, and message box attributes.
		/// </summary>
		/// <param name="strText">The message to display.</param>
		/// <param name="strCaption">The title of the message box.</param>
		/// <param name="options">Abort/Retry/Ignore, OK, OK/Cancel, Retry/Cancel, Yes/No, Yes/No/Cancel</param>
		/// <param name="image">Error, Information, None, Question, Warning</param>
		/// <param name="ownerwindow">Should be an IWin32Window, but not yet implemented for the Win32 implementation.</param>
		/// <returns>A UserInteractionResult.</returns>
		/// <remarks>
		/// Timeout is not implemented (unsure if this is even possible for WinForms).
		/// 
		/// This function can throw exceptions, which a lower level object should just let propagate, unless
		/// there is some reason not to.
		/// </remarks>
		UserInteractionResult Request(
			string            strText,
			string            strCaption,
			UserInteractionOptions options,
			UserInteractionImage   image,
			object            ownerwindow = null
			);

		/// <summary>
		/// Requests a specialized interaction with the user using a data object
		/// </summary>
		/// <param name="strType">The type of UI and data to request from the user</param>
		/// <param name="objData">Type-specific data of the object sent with the query</param>
		/// <param name="options">Abort/Retry/Ignore, OK, OK/Cancel, Retry/Cancel, Yes/No, Yes/No/Cancel</param>
		/// <param name="image">Error, Information, None, Question, Warning</param>
		/// <param name="ownerwindow">Should be an IWin32Window, but not yet implemented for the Win32 implementation.</param>
		/// <returns>A UserInteractionResult.</returns>
		UserInteractionResult Request(
			string strType,
			object objData,
			UserInteractionOptions options,
			UserInteractionImage   image,
			object ownerwindow = null
			);

		/// <summary>
		/// Obtains a simple selection for user input using a list of custom button text choices.
		/// </summary>
		/// <param name="strText">The message to display.</param>
		/// <param name="strCaption">The title of the message box.</param>
		/// <param name="ownerwindow">Should be an IWin32Window, but not yet implemented for the Win32 implementation.</param>
		/// <param name="astrChoiceOptions">String array of button text for choices.  Note that exceptions may result if too many are supplied.</param>
		/// <returns>An integer value - the index of the array element for the selection.</returns>
		int Request( string strText, string strCaption, object ownerwindow = null, params string[] astrChoiceOptions );
	}
}
