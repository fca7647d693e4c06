using System;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Application;

namespace BRASATEC.Forms
{
    /// <summary>
    /// Shows the versions that the update server offers and lets the user choose how updates are checked.
    /// </summary>
    public class VersionUpdateForm : Form
    {
        private Label lblHeading = new Label();
        private Label lblVersions = new Label();
        private RadioButton rbLatest = new RadioButton();
        private RadioButton rbUpdate = new RadioButton();
        private RadioButton rbDisable = new RadioButton();
        private Button btOK = new Button();

        /// <summary>
        /// Gets the update check option chosen by the user.
        /// </summary>
        public WebUpdateCheckOptions UpdateOption
        {
            get
            {
                if (rbUpdate.Checked)
                {
                    return WebUpdateCheckOptions.Update;
                }
                return rbDisable.Checked ? WebUpdateCheckOptions.Disable : WebUpdateCheckOptions.Latest;
            }
        }

        /// <summary>
        /// Creates the window.
        /// </summary>
        public VersionUpdateForm()
        {
            lblHeading.SetBounds(12, 12, 396, 20);
            lblVersions.SetBounds(12, 36, 396, 40);
            rbLatest.Text = "Notify me of the latest version";
            rbLatest.SetBounds(12, 80, 396, 22);
            rbUpdate.Text = "Notify me only of updates to my version";
            rbUpdate.SetBounds(12, 104, 396, 22);
            rbDisable.Text = "Do not check for updates";
            rbDisable.SetBounds(12, 128, 396, 22);
            btOK.Text = "OK";
            btOK.DialogResult = DialogResult.OK;
            btOK.SetBounds(333, 160, 75, 25);

            this.Text = "Update Check";
            this.ClientSize = new Size(420, 197);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.AcceptButton = btOK;
            this.Controls.AddRange(new Control[] { lblHeading, lblVersions, rbLatest, rbUpdate, rbDisable, btOK });
        }

        /// <summary>
        /// Fills the window from the update server's answer.
        /// </summary>
        /// <param name="oInfo">The versions that the server offers.</param>
        /// <param name="enumOption">The current update check option.</param>
        /// <param name="bNewVersion">True when a newer version was found.</param>
        public void Initialize(WebUpdateCheck.UpdateInfo oInfo, WebUpdateCheckOptions enumOption, bool bNewVersion)
        {
            lblHeading.Text = bNewVersion ? "A newer version is available." : "Your software is up to date.";
            lblVersions.Text = String.Format("Latest version: {0}\nUpdate for your version: {1}", oInfo.Latest.Version, oInfo.Update.Version);
            rbLatest.Checked = (enumOption == WebUpdateCheckOptions.Latest);
            rbUpdate.Checked = (enumOption == WebUpdateCheckOptions.Update);
            rbDisable.Checked = (enumOption == WebUpdateCheckOptions.Disable);
        }
    }
}
