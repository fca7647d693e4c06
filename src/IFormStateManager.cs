using System.Windows.Forms;

namespace BRASATEC.Application
{
    /// <summary>
    /// Provides a mechanism for saving and restoring the state of an identified form
    /// </summary>
    public interface IFormStateManager
    {
        /// <summary>
        /// Associates an identifier with the form to be monitored
        /// </summary>
        /// <param name="frm">The form to be monitored</param>
        void Attach(Form frm);

        /// <summary>
        /// Saves the state of the form
        /// </summary>
        /// <param name="frm">The form to be saved</param>
        void Save(Form frm);

        /// <summary>
        /// Restore the state of the form
        /// </summary>
        /// <param name="frm">The form to be restored</param>
        /// <returns>True if the form was restored properly; false otherwise</returns>
        bool Restore(Form frm);
    }
}
