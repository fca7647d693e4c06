/*
 * Converts in both directions between the UserInteraction enums and the WinForms message box
 * types, and implements IUserInteraction with a plain MessageBox. Each extension method is a
 * one-to-one switch paired with its inverse, so for every listed case a value converted there and
 * back comes out unchanged. Any value a switch does not list throws a plain Exception rather than
 * falling back to a default. SimpleInterfaceRequest converts its options and image to MessageBox
 * types, shows the box and converts the DialogResult back.
 */
using System;
using System.Windows.Forms;

namespace BRASATEC.Application
{
    public static class UserInteractionExtensions
    {
        /// <summary>
        /// Maps each of the six button layouts to the UserInteractionOptions member of the same
        /// name.
        /// </summary>
        public static UserInteractionOptions ToInteractionOption(this MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.AbortRetryIgnore:
                    return UserInteractionOptions.AbortRetryIgnore;
                case MessageBoxButtons.OK:
                    return UserInteractionOptions.OK;
                case MessageBoxButtons.OKCancel:
                    return UserInteractionOptions.OKCancel;
                case MessageBoxButtons.RetryCancel:
                    return UserInteractionOptions.RetryCancel;
                case MessageBoxButtons.YesNo:
                    return UserInteractionOptions.YesNo;
                case MessageBoxButtons.YesNoCancel:
                    return UserInteractionOptions.YesNoCancel;
            }
            // Any MessageBoxButtons value outside the six cases, including an arbitrary integer
            // cast to the enum, ends here.
            throw new Exception("Unknown option type");
        }

        public static MessageBoxButtons ToMessageBoxButtons(this UserInteractionOptions options)
        {
            switch (options)
            {
                case UserInteractionOptions.AbortRetryIgnore:
                    return MessageBoxButtons.AbortRetryIgnore;
                case UserInteractionOptions.OK:
                    return MessageBoxButtons.OK;
                case UserInteractionOptions.OKCancel:
                    return MessageBoxButtons.OKCancel;
                case UserInteractionOptions.RetryCancel:
                    return MessageBoxButtons.RetryCancel;
                case UserInteractionOptions.YesNo:
                    return MessageBoxButtons.YesNo;
                case UserInteractionOptions.YesNoCancel:
                    return MessageBoxButtons.YesNoCancel;
            }
            throw new Exception("Unknown option type");
        }

        public static UserInteractionImage ToInteractionImage(this MessageBoxIcon icon)
        {
            // MessageBoxIcon.Error and Stop share Hand's value, Information shares Asterisk's, and
            // Warning shares Exclamation's, so those names land in the same cases; for example,
            // MessageBoxIcon.Error maps to UserInteractionImage.Error.
            switch (icon)
            {
                case MessageBoxIcon.Hand:
                    return UserInteractionImage.Error;
                case MessageBoxIcon.Asterisk:
                    return UserInteractionImage.Information;
                case MessageBoxIcon.None:
                    return UserInteractionImage.None;
                case MessageBoxIcon.Question:
                    return UserInteractionImage.Question;
                case MessageBoxIcon.Exclamation:
                    return UserInteractionImage.Warning;
            }
            throw new Exception("Unknown icon type");
        }

        /// <summary>
        /// Inverse of ToInteractionImage for its five cases.
        /// </summary>
        public static MessageBoxIcon ToMessageBoxIcon(this UserInteractionImage image)
        {
            switch (image)
            {
                case UserInteractionImage.Error:
                    // Hand has the same value as Error, so the box shows the standard error icon.
                    return MessageBoxIcon.Hand;
                case UserInteractionImage.Information:
                    return MessageBoxIcon.Asterisk;
                case UserInteractionImage.None:
                    return MessageBoxIcon.None;
                case UserInteractionImage.Question:
                    return MessageBoxIcon.Question;
                case UserInteractionImage.Warning:
                    return MessageBoxIcon.Exclamation;
            }
            throw new Exception("Unknown icon type");
        }

        public static UserInteractionResult ToInteractionResult(this DialogResult result)
        {
            // DialogResult.None is not mapped, so a result of None throws below rather than
            // becoming a UserInteractionResult.
            switch (result)
            {
                case DialogResult.Abort:
                    return UserInteractionResult.Abort;
                case DialogResult.Cancel:
                    return UserInteractionResult.Cancel;
                case DialogResult.Ignore:
                    return UserInteractionResult.Ignore;
                case DialogResult.No:
                    return UserInteractionResult.No;
                case DialogResult.OK:
                    return UserInteractionResult.OK;
                case DialogResult.Retry:
                    return UserInteractionResult.Retry;
                case DialogResult.Yes:
                    return UserInteractionResult.Yes;
            }
            throw new Exception("Unknown result type");
        }

        public static DialogResult ToDialogResult(this UserInteractionResult result)
        {
            // Inverse of ToInteractionResult; each of the seven results maps back to the
            // DialogResult it came from.
            switch (result)
            {
                case UserInteractionResult.Abort:
                    return DialogResult.Abort;
                case UserInteractionResult.Cancel:
                    return DialogResult.Cancel;
                case UserInteractionResult.Ignore:
                    return DialogResult.Ignore;
                case UserInteractionResult.No:
                    return DialogResult.No;
                case UserInteractionResult.OK:
                    return DialogResult.OK;
                case UserInteractionResult.Retry:
                    return DialogResult.Retry;
                case UserInteractionResult.Yes:
                    return DialogResult.Yes;
            }
            throw new Exception("Unknown result type");
        }
    }

    public class SimpleInterfaceRequest : IUserInteraction
    {
        public UserInteractionResult Request(string strText, string strCaption, UserInteractionOptions options, UserInteractionImage image, object ownerwindow = null)
        {
            // Form.ActiveForm is passed as the owner, so the box is owned by whichever form of the
            // application is active at the time of the call. An unmapped options or image value
            // throws during conversion, before the box is shown.
            return MessageBox.Show(Form.ActiveForm, strText, strCaption, options.ToMessageBoxButtons(), image.ToMessageBoxIcon()).ToInteractionResult();
        }

        /// <summary>
        /// Structured and multiple-choice requests are not handled here; both of these overloads
        /// throw NotImplementedException for any input.
        /// </summary>
        public UserInteractionResult Request(string strType, object objData, UserInteractionOptions options, UserInteractionImage image, object ownerwindow = null)
        {
            throw new NotImplementedException("This class only displays simple dialogs.");
        }
        public int Request(string strText, string strCaption, object ownerwindow = null, params string[] astrChoiceOptions)
        {
            throw new NotImplementedException("This class only displays simple dialogs.");
        }
    }
}
