using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using BRASATEC.Application;
using BRASATEC.Application.Properties;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Customized status strip control that allows for error reporting, overall status, and progress display and cancellation.
    /// </summary>
    public class MultiStatusStrip : StatusStrip, IAdvancedStatus, IStatus, IProgressMeter
    {
        // ----------- EVENTS -----------
        /// <summary>
        /// Fired when the Cancel button has been clicked.
        /// </summary>
        public event EventHandler Canceled;

        /// <summary>
        /// Fired when the overall status link is clicked.
        /// </summary>
        public event LinkClickedEventHandler LinkClicked;

        // ----------- PROPERTIES -----------
        /// <summary>
        /// Gets/sets the message for the overall status.
        /// </summary>
        [DefaultValue("")]
        public override string Text
        {
            get
            {
                return lblStatus.Text;
            }
            set
            {
                lblStatus.Text = value;
                // The link state is recomputed on every text change, so the label is clickable
                // only while it shows exactly DefaultMessage with DefaultIsLink set.
                lblStatus.IsLink = (value == DefaultMessage) && bDefaultIsLink;
            }
        }

        /// <summary>
        /// Sets or gets the default message for the status strip.  Will default to an empty string.
        /// </summary>
        [DefaultValue("")]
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
                // Unsubscribing before subscribing keeps one handler however often true is
                // assigned; the label's link state follows the new flag at once.
                bDefaultIsLink = value;
                if (bDefaultIsLink)
                {
                    lblStatus.Click -= new System.EventHandler(this.lblStatus_Click);
                    lblStatus.Click += new System.EventHandler(this.lblStatus_Click);
                }
                else
                {
                    lblStatus.Click -= new System.EventHandler(this.lblStatus_Click);
                }
                lblStatus.IsLink = (lblStatus.Text == DefaultMessage) && bDefaultIsLink;
            }
        }

        /// <summary>
        /// Determines whether the progress meter is visible.  Will default to false.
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
                // The separator before the progress bar follows the bar's visibility, so no stray
                // divider shows when progress is hidden.
                separaterProgress.Visible = value;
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
                // Values outside Minimum..Maximum throw ArgumentOutOfRangeException.
                barProgress.Value = value;
            }
        }

        /// <summary>
        /// Determines/sets the mode for the error control.
        /// </summary>
        [DefaultValue(typeof(ErrorDisplayStatus), "Hide")]
        public ErrorDisplayStatus ShowErrorInfo { get; private set; }

        // ------------ DATA MEMBERS ------------
        /// <summary>
        /// The error checking progress bar.
        /// </summary>
        private ToolStripProgressBar barErrorCheck = new ToolStripProgressBar();

        /// <summary>
        /// The label for the error check indicator.
        /// </summary>
        private ToolStripStatusLabel lblErrorCheck = new ToolStripStatusLabel();

        /// <summary>
        /// The label for when there are no errors to display.
        /// </summary>
        private ToolStripStatusLabel lblNoErrors = new ToolStripStatusLabel();

        /// <summary>
        /// The drop down indicator for when there are errors to display.
        /// </summary>
        private ToolStripDropDownButton dropErrors = new ToolStripDropDownButton();

        /// <summary>
        /// The separater between the error control and next control.
        /// </summary>
        private ToolStripSeparator separaterErrors = new ToolStripSeparator();

        /// <summary>
        /// The overall status label.
        /// </summary>
        private ToolStripStatusLabel lblStatus = new ToolStripStatusLabel();

        /// <summary>
        /// The separater between the overall status and next control.
        /// </summary>
        private ToolStripSeparator separaterProgress = new ToolStripSeparator();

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

        // ----------- CONSTRUCTORS ---------------
        /// <summary>
        /// Default constructor that establishes the components.
        /// </summary>
        public MultiStatusStrip()
            : base()
        {
            // The error items start hidden through the same method later callers use, so
            // ShowErrorInfo and item visibility agree from the start.
            SetShowErrors(ErrorDisplayStatus.Hide);
            this.DefaultMessage = string.Empty;

            this.GripStyle = ToolStripGripStyle.Visible;

            barErrorCheck.Minimum = 0;
            barErrorCheck.Maximum = 100;
            barErrorCheck.Step = 1;
            barErrorCheck.Value = 0;
            // The error-check bar is a narrow marquee, showing activity without a value.
            barErrorCheck.Size = new System.Drawing.Size(25, barErrorCheck.Height);
            barErrorCheck.Style = ProgressBarStyle.Marquee;

            lblErrorCheck.Text = "Checking for errors...";

            lblNoErrors.Text = "No errors found";
            lblNoErrors.Image = Resources.OK.ToBitmap();

            dropErrors.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

            lblStatus.Text = "";
            lblStatus.Spring = true;
            lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            separaterProgress.Visible = false;

            // Right alignment keeps the progress bar and Cancel at the far end while the springing
            // status label takes the middle.
            barProgress.Alignment = ToolStripItemAlignment.Right;
            barProgress.Minimum = 0;
            barProgress.Maximum = 100;
            barProgress.Step = 1;
            barProgress.Value = 0;
            barProgress.Visible = false;
            barProgress.Style = ProgressBarStyle.Continuous;

            btCancel.Alignment = ToolStripItemAlignment.Right;
            btCancel.Text = "Cancel";
            btCancel.Click += new EventHandler(btCancel_Click);
            btCancel.Visible = false;

            // The order fixes the layout: error indicators, separator, status label, then the
            // right-aligned progress group.
            Items.AddRange(new ToolStripItem[] { barErrorCheck, lblErrorCheck, lblNoErrors, dropErrors, separaterErrors, lblStatus, separaterProgress, barProgress, btCancel });
        }
        
        // ---------- METHODS -----------
        /// <summary>
        /// If the cancel button is pressed, update the flag.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btCancel_Click(object sender, EventArgs e)
        {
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
        private void lblStatus_Click(object sender, EventArgs e)
        {
            // Only fire the event if the link can be clicked.
            if (lblStatus.IsLink)
            {
                if (LinkClicked != null)
                {
                    LinkClickedEventArgs link = new LinkClickedEventArgs(lblStatus.Text);
                    LinkClicked(this, link);
                }
            }
        }

        /// <summary>
        /// Alters the error checking control visibility to reflect checking.
        /// </summary>
        /// <param name="enumShowErrorInfo">The new display mode for the error control.</param>
        /// <param name="colErrors">List of errors to display in the drop row.</param>
        public void SetShowErrors(ErrorDisplayStatus enumShowErrorInfo, IEnumerable<ErrorQueryInfo> colErrors = null)
        {
            // If requiring invoke, call self via invoke and return.
            if (InvokeRequired)
            {
                // The call runs again on the UI thread with the same arguments and blocks the
                // caller until the controls are updated.
                this.Invoke((MethodInvoker)delegate() { this.SetShowErrors(enumShowErrorInfo, colErrors); });
                return;
            }

            // Assign the new status.
            ShowErrorInfo = enumShowErrorInfo;

            // Update the visibility of the controls.
            switch (ShowErrorInfo)
            {
                // We are not being shown.
                case ErrorDisplayStatus.Hide:
                    {
                        // Each mode sets all four error items, so exactly one state is visible
                        // whatever the previous mode was.
                        barErrorCheck.Visible = false;
                        lblErrorCheck.Visible = false;
                        lblNoErrors.Visible = false;
                        dropErrors.Visible = false;
                        break;
                    }
                // We are being shown and are checking.
                case ErrorDisplayStatus.ShowChecking:
                    {
                        barErrorCheck.Visible = true;
                        lblErrorCheck.Visible = true;
                        lblNoErrors.Visible = false;
                        dropErrors.Visible = false;
                        break;
                    }
                // We are being shown and are not checking.
                case ErrorDisplayStatus.Show:
                    {
                        barErrorCheck.Visible = false;
                        lblErrorCheck.Visible = false;

                        // If we have errors then populate the drop down with the errors.  Otherwise, show no errors.
                        if ( (colErrors != null) && (colErrors.Count() > 0) )
                        {
                            lblNoErrors.Visible = false;

                            // The button's earlier image is released before a new one replaces it.
                            if (dropErrors.Image != null)
                            {
                                dropErrors.Image.Dispose();
                            }

                            // Determine the highest level error and update the drop button based on the status.
                            if (colErrors.Where(e => e.Type == ErrorQueryType.Error).Count() > 0)
                            {
                                dropErrors.Image = Resources.Error.ToBitmap();
                                dropErrors.Text = "Errors found.  Click to show.";
                            }
                            else if (colErrors.Where(e => e.Type == ErrorQueryType.Warning).Count() > 0)
                            {
                                dropErrors.Image = Resources.Warning.ToBitmap();
                                dropErrors.Text = "Warnings found.  Click to show.";
                            }
                            else if (colErrors.Where(e => e.Type == ErrorQueryType.Info).Count() > 0)
                            {
                                dropErrors.Image = Resources.Info.ToBitmap();
                                dropErrors.Text = "Click to show messages.";
                            }
                            else
                            {
                                dropErrors.Image = Resources.OK.ToBitmap();
                                dropErrors.Text = "Click to show messages.";
                            }

                            // Populate the drop down with the error messages.
                            List<ToolStripMenuItem> colItems = new List<ToolStripMenuItem>();
                            // The list is enumerated several times here, so a lazy query is re-run
                            // each time.
                            foreach (ErrorQueryInfo error in colErrors)
                            {
                                ToolStripMenuItem item = new ToolStripMenuItem();

                                // OK entries and unknown types get a menu item with text but no
                                // image.
                                switch (error.Type)
                                {
                                    case ErrorQueryType.Error:
                                        item.Image = Resources.Error.ToBitmap();
                                        break;
                                    case ErrorQueryType.Warning:
                                        item.Image = Resources.Warning.ToBitmap();
                                        break;
                                    case ErrorQueryType.Info:
                                        item.Image = Resources.Info.ToBitmap();
                                        break;
                                }

                                item.Text = error.Text;
                                colItems.Add(item);
                            }

                            // Update the drop down menu, then release the replaced items and their images.
                            ToolStripItem[] aoOldItems = dropErrors.DropDownItems.Cast<ToolStripItem>().ToArray();
                            dropErrors.DropDownItems.Clear();
                            dropErrors.DropDownItems.AddRange(colItems.ToArray());
                            foreach (ToolStripItem oOldItem in aoOldItems)
                            {
                                if (oOldItem.Image != null)
                                {
                                    oOldItem.Image.Dispose();
                                }
                                oOldItem.Dispose();
                            }

                            dropErrors.Visible = true;
                        }
                        else
                        {
                            lblNoErrors.Visible = true;
                            dropErrors.Visible = false;
                        }
                        break;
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
            // Worker-thread callers are marshalled to the UI thread and wait for the update.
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
            this.SetMessage(string.Format(strFormat, oParams));
        }

        /// <summary>
        /// Begins the progress meter by showing it.
        /// </summary>
        public void Begin()
        {
            // Showing the bar also shows Cancel if enabled; the flag and the bar are reset so an
            // earlier cancel or position does not carry over.
            this.ShowProgress = true;
            bCanceled = false;
            barProgress.Value = barProgress.Minimum;
        }

        /// <summary>
        /// Ends the progress meter by hiding it.
        /// </summary>
        public void End()
        {
            this.ShowProgress = false;
        }

        /// <summary>
        /// Enables the visual progress indicator of the meter.
        /// </summary>
        /// <remarks>If this method is not called or called with false set, there will be no visual progress indicator.</remarks>
        /// <param name="bEnable">Flag</param>
        public void EnableVisualProgress(bool bEnable)
        {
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
            // This only hides the button; re-enabling shows it on the next ShowProgress = true.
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
            // Minimum is assigned first, so a range lying entirely above the current Maximum
            // throws.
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
            barProgress.Value = iPosition;
            this.Text = strMsg;
            // Pumps messages so the bar repaints and Cancel clicks are seen; other UI handlers may
            // run re-entrantly here.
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
                // Increment clamps at Maximum instead of throwing.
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
            // Lets a queued Cancel click set the flag before it is returned.
            System.Windows.Forms.Application.DoEvents();
            return bCanceled;
        }
    }
}
