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
        /// The texts drawn on the splash screen.
        /// </summary>
        private SplashInfoItem[] aSplashInfo;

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
            aSplashInfo = oInfo.SplashInfo;
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.BackgroundImage = oInfo.SplashBackground;
            if (this.BackgroundImage != null)
            {
                this.ClientSize = this.BackgroundImage.Size;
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
            if (aSplashInfo == null)
            {
                return;
            }
            foreach (SplashInfoItem item in aSplashInfo)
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
