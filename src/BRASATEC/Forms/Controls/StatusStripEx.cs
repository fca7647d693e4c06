using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using BRASATEC.Application;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Status strip that shows information about the progress and status of an operating.
    /// </summary>
    public class StatusStripEx : StatusStrip, IStatus, IProgressMeter
    {
        // ----------- EVENTS -----------
        /// <summary>
        /// Fired when the Cancel button has been clicked.
        /// </summary>
        public event EventHandler Canceled;

        /// <summary>
        /// Fired when the overall status link is clicked.  Used with DefaultIsLink property.
        /// </summary>
        public event LinkClickedEventHandler LinkClicked;

        // -------- CONSTRUCTORS --------
        /// <summary>
        /// Default constructor.  Establishes controls.
        /// </summary>
        public StatusStripEx()
        {
            // DefaultMessage is assigned before the label text so that a later DefaultIsLink check
            // against "Ready" finds a matching default.
            DefaultMessage = "Ready";

            lblLabel.Text = "Ready";
            lblLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // Spring lets the label take all width the progress bar and cancel button leave free,
            // so those two stay at the right edge.
            lblLabel.Spring = true;

            barProgress.Minimum = 0;
            barProgress.Maximum = 100;
            barProgress.Step = 1;
            barProgress.Value = 0;
            // The bar and cancel button start hidden; Begin (through ShowProgress) is what makes
            // them appear.
            barProgress.Visible = false;
            barProgress.Style = ProgressBarStyle.Continuous;

            btCancel.Text = "Cancel";
            // The handler is attached once here, so clicks set the cancel flag for the life of the
            // strip.
            btCancel.Click += new EventHandler(btCancel_Click);
            btCancel.Visible = false;

            // Items are laid out in this order: label, then progress bar, then cancel button.
            Items.AddRange(new ToolStripItem[] { lblLabel, barProgress, btCancel });
        }

        // ------------ PROPERTIES ------------
        [DefaultValue("Ready")]
        public override string Text
        {
            get
            {
                return lblLabel.Text;
            }
            set
            {
                lblLabel.Text = value;
                // The label is a link only while it shows exactly the default message with
                // DefaultIsLink set; any other text turns the link off, and restoring the default
                // turns it back on.
                lblLabel.IsLink = (value == DefaultMessage) && bDefaultIsLink;
            }
        }

        /// <summary>
        /// Defines the value for the overall status that will be reverted to via the RestoreDefaultMessage method.
        /// </summary>
        [DefaultValue("Ready")]
        public string DefaultMessage { get; set; }

        /// <summary>
        /// Determines the link properties of the overall status when the DefaultMessage is displayed.  If the link is clicked
        /// then the LinkClicked event will fire.
        /// </summary>
        [DefaultValue(false)]
        public bool DefaultIsLink
        {
            get { return bDefaultIsLink; }
            set
            {
                // The Click handler is removed before it is added, so it is attached at most once
                // however often true is assigned; the label's link state follows the new flag at once.
                bDefaultIsLink = value;
                if (bDefaultIsLink)
                {
                    lblLabel.Click -= new System.EventHandler(this.lblLabel_Click);
                    lblLabel.Click += new System.EventHandler(this.lblLabel_Click);
                }
                else
                {
                    lblLabel.Click -= new System.EventHandler(this.lblLabel_Click);
                }
                lblLabel.IsLink = (lblLabel.Text == DefaultMessage) && bDefaultIsLink;
            }
        }

        /// <summary>
        /// Determines whether the progress meter is visible.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowProgress
        {
            get
            {
                return barProgress.Visible;
            }
            set
            {
                barProgress.Visible = value;

                // Automatically update the visibility of the cancel button if one is used.
                btCancel.Visible = value && bCancelEnabled;
            }
        }

        /// <summary>
        /// Determines/sets the value of the progress bar.
        /// </summary>
        [DefaultValue(0)]
        public int ProgressValue
        {
            get
            {
                return barProgress.Value;
            }
            set
            {
                // The ProgressBar throws ArgumentOutOfRangeException when the value is outside
                // Minimum..Maximum, so call SetParameters before setting a position in a different
                // range.
                barProgress.Value = value;
            }
        }

        // ------------ DATA MEMEBERS ------------
        /// <summary>
        /// The overall status label.
        /// </summary>
        private ToolStripStatusLabel lblLabel = new ToolStripStatusLabel();

        /// <summary>
        /// The progress bar.
        /// </summary>
        private ToolStripProgressBar barProgress = new ToolStripProgressBar();

        /// <summary>
        /// The cancel button.
        /// </summary>
        private ToolStripButton btCancel = new ToolStripButton();

        /// <summary>
        /// Stores whether the canbcel button is enabled or not.
        /// </summary>
        private bool bCancelEnabled = true;

        /// <summary>
        /// Stores whether or not a cancel request has been made.
        /// </summary>
        private bool bCanceled = false;

        /// <summary>
        /// Stores the DefaultIsLink flag.
        /// </summary>
        private bool bDefaultIsLink = false;

        // ----------- METHODS ---------------
        /// <summary>
        /// If the cancel button is pressed, update the flag.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btCancel_Click(object sender, EventArgs e)
        {
            // The flag stays set until the next Begin, so a polling loop that calls CheckForCancel
            // sees the request even after the event has fired.
            bCanceled = true;
            if (Canceled != null)
            {
                Canceled(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// On link clicked, fire event that link was clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblLabel_Click(object sender, EventArgs e)
        {
            // Only fire the event if the link can be clicked.
            if (lblLabel.IsLink)
            {
                if (LinkClicked != null)
                {
                    LinkClickedEventArgs link = new LinkClickedEventArgs(lblLabel.Text);
                    LinkClicked(this, link);
                }
            }
        }

        /// <summary>
        /// Sets the new default message.
        /// </summary>
        /// <param name="strMsg">The default message.</param>
        public void SetDefaultMessage(string strMsg)
        {
            DefaultMessage = strMsg;
        }

        /// <summary>
        /// Restores the overall status message to the default message as determined by DefaultMessage.
        /// </summary>
        public void RestoreDefaultMessage()
        {
            // This goes through SetMessage, so it may be called from a worker thread.
            this.SetMessage(DefaultMessage);
        }

        /// <summary>
        /// Gets the status message of the overall status.
        /// </summary>
        /// <returns>The message.</returns>
        public string GetMessage()
        {
            return this.Text;
        }

        /// <summary>
        /// Sets the new message.
        /// </summary>
        /// <param name="strMsg">The message to set the overall status message to.</param>
        public void SetMessage(string strMsg)
        {
            // Calls from a worker thread are marshalled to the UI thread with a blocking Invoke,
            // so the caller waits until the text is set.
            if (InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate() { this.Text = strMsg; });
                return;
            }

            this.Text = strMsg;
        }

        /// <summary>
        /// Sets the new message based on objects and string format.
        /// </summary>
        /// <param name="strFormat">The format.</param>
        /// <param name="oParams">The parameter list.</param>
        public void SetMessage(string strFormat, params object[] oParams)
        {
            // string.Format throws FormatException when the format names more arguments than are
            // passed.
            this.SetMessage(string.Format(strFormat, oParams));
        }

        /// <summary>
        /// Begins the progress meter by showing it.
        /// </summary>
        public void Begin()
        {
            this.ShowProgress = true;
            // The cancel flag and the bar are cleared on every Begin, so a cancel or a position
            // from a previous run does not carry over to the new one.
            bCanceled = false;
            barProgress.Value = barProgress.Minimum;
        }

        /// <summary>
        /// Ends the progress meter by hiding it.
        /// </summary>
        public void End()
        {
            // End leaves the cancel flag and the bar value as they were; the next Begin resets
            // both.
            this.ShowProgress = false;
        }

        /// <summary>
        /// Enables the visual progress indicator of the meter.
        /// </summary>
        /// <remarks>If this method is not called or called with false set, there will be no visual progress indicator.</remarks>
        /// <param name="bEnable">Flag</param>
        public void EnableVisualProgress(bool bEnable)
        {
            // False gives a marquee bar, which ignores the value, and IncrementPosition then skips
            // stepping.
            if (bEnable)
            {
                barProgress.Style = ProgressBarStyle.Continuous;
            }
            else
            {
                barProgress.Style = ProgressBarStyle.Marquee;
            }
        }

        /// <summary>
        /// Sets whether cancel is enabled.  If true, ShowProgress is also true and used to visibly show the cancel button
        /// with the ProgressMeter.
        /// </summary>
        /// <param name="bEnable">Toggle</param>
        /// <returns>True if the cancel button was previously enabled, false otherwise.</returns>
        public bool EnableCancel(bool bEnable)
        {
            // Store the current setting.  Then set the new setting.  Then update the visibility of the cancel
            // button with the new setting.
            bool bPrev = bCancelEnabled;
            bCancelEnabled = bEnable;
            // This can only hide the button; enabling does not show it until ShowProgress is set
            // again, for example by the next Begin.
            btCancel.Visible &= bEnable;
            return bPrev;
        }

        /// <summary>
        /// Sets the progress bar parameters.
        /// </summary>
        /// <param name="iMin">The minimum value of the progress bar range.</param>
        /// <param name="iMax">The maximum value of the progress bar range.</param>
        /// <param name="iIncrement">The amount to increment by each position.</param>
        public void SetParameters(int iMin, int iMax, int iIncrement)
        {
            // Minimum is set before Maximum, so a new range lying wholly above the old Maximum,
            // such as 200..300 after 0..100, throws on the Minimum assignment.
            barProgress.Minimum = iMin;
            barProgress.Maximum = iMax;
            barProgress.Step = iIncrement;
        }

        /// <summary>
        /// Sets the position of the progress bar.
        /// </summary>
        /// <param name="iPosition">The numerical position to set the value to.</param>
        public void SetPosition(int iPosition, string strMsg)
        {
            // Unlike SetMessage, these progress methods touch the controls directly and must be
            // called on the UI thread.
            barProgress.Value = iPosition;
            this.Text = strMsg;
            // DoEvents runs pending messages so the bar repaints and a Cancel click is handled
            // during a long loop on the UI thread; re-entrant handlers can run at this point.
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Increments the position of the progress bar by the increment.
        /// </summary>
        public void IncrementPosition(string strMsg)
        {
            // Only increment the value if we are not in marquee mode.
            if (barProgress.Style != ProgressBarStyle.Marquee)
            {
                // Increment clamps at Maximum, so extra calls leave the bar full instead of
                // throwing.
                barProgress.Increment(barProgress.Step);
            }

            this.Text = strMsg;
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Checks whether a cancel request has been made.
        /// </summary>
        /// <returns>True if a cancel request has been made, false otherwise.</returns>
        public bool CheckForCancel()
        {
            // Pumping messages here lets a pending Cancel click set the flag before it is read.
            System.Windows.Forms.Application.DoEvents();
            return bCanceled;
        }
    }
}
