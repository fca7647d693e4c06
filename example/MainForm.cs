/*
 * Builds the example's main window in code. It has a Help menu whose items each forward a click to
 * one static member of App, the AldeTix instantiation aliased above over the example's info,
 * licence, licence manager, settings and this form. It also has a status strip whose default text
 * comes from App's licence state.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Application;
using BRASATEC.Forms.Controls;
using App = BRASATEC.Application.AldeTix<BRASATEC.Example.ExampleInfo, BRASATEC.Example.ExampleLicense, BRASATEC.Example.ExampleLicenseManager,
    BRASATEC.Application.IApplicationSettings, BRASATEC.Example.ExampleSettings, BRASATEC.Example.MainForm>;

namespace BRASATEC.Example
{
    /// <summary>
    /// The example's main window: a status strip and a Help menu.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Creates the window with no arguments.
        /// </summary>
        public MainForm() : this(new string[0])
        {
        }

        /// <summary>
        /// Creates the window with the program's arguments, as RunApplication does.
        /// </summary>
        public MainForm(string[] astrArgs)
        {
            MenuStrip menu = new MenuStrip();
            // The ampersand makes H the menu's access key, so Alt+H opens it.
            ToolStripMenuItem menuHelp = new ToolStripMenuItem("&Help");
            menuHelp.DropDownItems.Add("Online help", null, (s, e) => App.ShowOnlineHelp());
            // Unlike the other items, this one hands the window itself to App.
            menuHelp.DropDownItems.Add("Help on this window", null, (s, e) => App.ShowHelpTopic(this));
            menuHelp.DropDownItems.Add("Manual", null, (s, e) => App.ShowManual());
            menuHelp.DropDownItems.Add("Website", null, (s, e) => App.ShowWebsite());
            menuHelp.DropDownItems.Add("Email support", null, (s, e) => App.EmailSupport());
            menuHelp.DropDownItems.Add("Academic use restriction", null, (s, e) => App.ShowAcademicUseRestriction());
            menuHelp.DropDownItems.Add("Check for updates", null, (s, e) => App.CheckForUpdates(true));
            menuHelp.DropDownItems.Add("Version history", null, (s, e) => App.ShowVersionHistory());
            menuHelp.DropDownItems.Add("Licence manager", null, (s, e) => App.ShowLicenseManager());
            menu.Items.Add(menuHelp);

            MultiStatusStrip strip = new MultiStatusStrip();
            // The text is chosen once, while the window is built; a licence registered while the
            // window is open does not change it.
            strip.SetDefaultMessage(App.LicenseInfo.IsRegistered ? "Ready" : "Demonstration mode");
            strip.RestoreDefaultMessage();

            this.Name = "MainForm";
            this.Text = App.ProductName;
            this.Width = 640;
            this.Height = 400;
            // Registering the menu as the form's main menu strip, besides adding it to Controls,
            // lets the form give it the keyboard menu handling.
            this.MainMenuStrip = menu;
            this.Controls.Add(strip);
            this.Controls.Add(menu);
        }
    }
}
