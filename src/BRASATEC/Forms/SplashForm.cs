using System;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Application;

namespace BRASATEC.Forms
{
    /// <summary>
    /// A borderless, centred splash screen that shows the application's background and texts,
    /// and closes itself after a short while.
    /// </summary>
    public class SplashForm : Form
    {
        /// <summary>
        /// The application whose splash is shown.
        /// </summary>
        private IApplicationInfo oAppInfo;

        /// <summary>
        /// Closes the form once it has been shown long enough.
        /// </summary>
        private Timer timerClose = new Timer();

        /// <summary>
        /// Creates the splash screen of an application.
        /// </summary>
        /// <param name="oInfo">The application's information.</param>
        public SplashForm(IApplicationInfo oInfo)
        {
            oAppInfo = oInfo;
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.BackgroundImage = oInfo.SplashBackground;
            if (oInfo.SplashBackground != null)
            {
                this.ClientSize = oInfo.SplashBackground.Size;
            }

            timerClose.Interval = 2000;
            timerClose.Tick += new EventHandler(timerClose_Tick);
            timerClose.Start();
        }

        /// <summary>
        /// Draws each splash text at its place.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (oAppInfo.SplashInfo == null)
            {
                return;
            }
            foreach (SplashInfoItem item in oAppInfo.SplashInfo)
            {
                using (Brush brush = new SolidBrush(item.ForeColor))
                {
                    e.Graphics.DrawString(item.Text, item.Font ?? this.Font, brush, item.Location, item.StringFormat ?? StringFormat.GenericDefault);
                }
            }
        }

        /// <summary>
        /// Closes the splash screen.
        /// </summary>
        private void timerClose_Tick(object sender, EventArgs e)
        {
            timerClose.Stop();
            this.Close();
        }

        /// <summary>
        /// Releases the timer with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timerClose.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
