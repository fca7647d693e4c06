using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms
{
    /// <summary>
    /// A modal window that reports an unexpected error with the exception's full text.
    /// </summary>
    public class CrashReportForm : Form
    {
        /// <summary>
        /// Creates the window with its caption, message and exception text.
        /// </summary>
        private CrashReportForm(string strMessage, string strCaption, Exception oExc)
        {
            Label lblMessage = new Label();
            TextBox txtDetails = new TextBox();
            Button btOK = new Button();

            lblMessage.Text = strMessage;
            lblMessage.Dock = DockStyle.Top;
            lblMessage.Height = 48;

            txtDetails.Multiline = true;
            txtDetails.ReadOnly = true;
            txtDetails.ScrollBars = ScrollBars.Both;
            txtDetails.WordWrap = false;
            txtDetails.Dock = DockStyle.Fill;
            txtDetails.Text = (oExc != null) ? oExc.ToString() : string.Empty;

            btOK.Text = "OK";
            btOK.DialogResult = DialogResult.OK;
            btOK.Dock = DockStyle.Bottom;

            this.Text = strCaption;
            this.ClientSize = new Size(520, 320);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.AcceptButton = btOK;
            this.Controls.Add(txtDetails);
            this.Controls.Add(lblMessage);
            this.Controls.Add(btOK);
        }

        /// <summary>
        /// Shows the crash report and waits until it is closed.
        /// </summary>
        /// <param name="strMessage">The message to the user.</param>
        /// <param name="strCaption">The window's caption.</param>
        /// <param name="oExc">The exception that caused the crash.</param>
        public static void Show(string strMessage, string strCaption, Exception oExc)
        {
            using (CrashReportForm frm = new CrashReportForm(strMessage, strCaption, oExc))
            {
                frm.ShowDialog();
            }
        }
    }
}
