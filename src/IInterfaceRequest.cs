/*
 * Contract for asking the user questions from application logic; the first two overloads answer
 * with a DialogResult.
 */
using System.Windows.Forms;

namespace BRASATEC.Application
{
    public interface IInterfaceRequest
    {
        DialogResult Request(string strText, string strCaption, MessageBoxButtons buttons, MessageBoxIcon icon);
        DialogResult Request(string strType, object objData, MessageBoxButtons buttons, MessageBoxIcon icon);
        /// <summary>
        /// Options arrive as a params string array; the answer is an int, not a DialogResult.
        /// </summary>
        int Request(string strText, string strCaption, params string[] astrChoiceOptions);
    }
}
