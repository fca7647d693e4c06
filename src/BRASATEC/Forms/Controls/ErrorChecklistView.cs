using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using BRASATEC.Application;
using BRASATEC.Application.Properties;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A Windows form control that wraps the ListView control and displays error checking information.
    /// </summary>
    /// <remarks>
    /// This control is generally used with the IConsistencyCheck API and operates based on a
    /// IEnumerable<ErrorQueryInfo> as the data source.
    /// </remarks>
    public class ErrorChecklistView : ListView
    {
        // ----------- PROPERTIES -----------
        /// <summary>
        /// Determines whether or not the no errors message is shown when the ErrorList set is empty.
        /// Will default to true and show "No errors or warnings were found."
        /// </summary>
        [DefaultValue(true)]
        public bool ShowNoErrorsIfEmpty { get; set; }

        /// <summary>
        /// Provides the string to be shown when ErrorList is empty and ShowNoErrorsIfEmpty is true.  Default
        /// value is "No errors or warnings were found."
        /// </summary>
        [DefaultValue("No errors or warnings were found.")]
        public string NoErrorsText { get; set; }

        // ------------ DATA MEMBERS ------------
        /// <summary>
        /// A hidden column header just used to give proper sizing to the list view.
        /// </summary>
        private ColumnHeader columnHeaderCheckList = new ColumnHeader();

        /// <summary>
        /// The ImageList used to reference icon images.
        /// </summary>
        private ImageList imageList = new ImageList();

        // ----------- CONSTRUCTORS ------------
        /// <summary>
        /// Creates the ListView as configured.
        /// </summary>
        public ErrorChecklistView()
            : base()
        {
            // These are set in code to match their DefaultValue attributes, so the designer does
            // not serialize them when unchanged.
            ShowNoErrorsIfEmpty = true;
            NoErrorsText = "No errors or warnings were found.";

            // Configure the image list.
            imageList.ColorDepth = ColorDepth.Depth32Bit;
            imageList.TransparentColor = Color.Transparent;
            imageList.Images.Add(Resources.Info);
            imageList.Images.Add(Resources.Warning);
            imageList.Images.Add(Resources.Error);
            imageList.Images.Add(Resources.OK);
            // The key names must match the strings used when items are added, because ListViewItem
            // resolves its icon by image key.
            imageList.Images.SetKeyName(0, "Info");
            imageList.Images.SetKeyName(1, "Warning");
            imageList.Images.SetKeyName(2, "Error");
            imageList.Images.SetKeyName(3, "OK");

            // Configure the column header.
            columnHeaderCheckList.Text = "Warning/Error";
            this.Columns.Add(columnHeaderCheckList);
            this.FullRowSelect = true;
            // The single column exists only for width; its header is hidden.
            this.HeaderStyle = ColumnHeaderStyle.None;
            this.MultiSelect = false;
            this.Name = "listViewCheckList";
            this.LargeImageList = imageList;
            this.SmallImageList = imageList;
            this.UseCompatibleStateImageBehavior = false;
            this.View = View.Details;
        }

        // ----------- PROPERTIES -----------
        /// <summary>
        /// Sets the data source for the checklist contents.
        /// </summary>
        public IEnumerable<ErrorQueryInfo> ErrorList
        {
            // The setter is write-only and rebuilds the list from scratch each time; a null value
            // throws on Count.
            set
            {
                // Empty out the list.
                this.Items.Clear();

                // Populate the list with the errors if there are any.
                if (value.Count() > 0)
                {
                    // The sequence is enumerated twice, once by Count and once here, so a lazy
                    // query runs twice.
                    foreach (ErrorQueryInfo error in value)
                    {
                        // Add the item based on the error type.
                        switch (error.Type)
                        {
                            // A type outside these four cases adds no row.
                            case ErrorQueryType.Info:
                                this.Items.Add(new ListViewItem(new string[] { error.Text }, "Info"));
                                break;
                            case ErrorQueryType.Warning:
                                this.Items.Add(new ListViewItem(new string[] { error.Text }, "Warning"));
                                break;
                            case ErrorQueryType.Error:
                                this.Items.Add(new ListViewItem(new string[] { error.Text }, "Error"));
                                break;
                            case ErrorQueryType.OK:
                                this.Items.Add(new ListViewItem(new string[] { error.Text }, "OK"));
                                break;

                        }
                    }
                }
                else if (ShowNoErrorsIfEmpty)
                {
                    // The placeholder row uses the OK icon, the same as a real OK entry.
                    this.Items.Add(new ListViewItem(new string[] { NoErrorsText }, "OK"));
                }

                // Adjust the columns.
                columnHeaderCheckList.Width = -2;
            }
        }
    }
}
