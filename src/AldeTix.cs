/*
 * Static hub, parameterized by the application's info, license, license manager, settings and main
 * form types, that runs the program's lifecycle and offers shared help, support and update
 * actions. RunApplication drives startup in a fixed order: optional trace file, Windows Forms
 * setup, settings load, a license check that can reopen the license manager, the splash screen,
 * the main form built through its string[] constructor, and a settings save once that form closes.
 * The other methods share the static fields: app info supplies names and file paths, and the
 * settings hold the update-check option that CheckForUpdates may change before RunApplication
 * saves it. The license object is assigned only inside RunApplication. Help, manual, website and
 * email launches catch any failure and report it in a message box instead of throwing.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using BRASATEC.Forms;

namespace BRASATEC.Application
{
   /// <summary>
   /// Provides access to general application functionality
   /// </summary>
   public class AldeTix<AppInfoType, LicenseType, LicenseManagerType, AppSettingsInterface, AppSettingsClass, ApplicationFormClass>
      where AppInfoType : IApplicationInfo, new()
      where LicenseType : Licensing.ILicense, new()
      where LicenseManagerType : Licensing.ILicenseManager, new()
      where AppSettingsInterface : IApplicationSettings
      where AppSettingsClass : AppSettingsInterface, new()
      where ApplicationFormClass : Form, new()
   {
      // Application objects
      private static AppInfoType oAppInfo = new AppInfoType();
      /// <summary>
      /// Stays null until RunApplication creates it, so LicenseInfo and ShowLicenseManager depend
      /// on RunApplication having reached that step.
      /// </summary>
      private static LicenseType oLicense;
      private static LicenseManagerType oLicenseManager = new LicenseManagerType();
      /// <summary>
      /// Shared settings instance: loaded and saved by RunApplication, and its UpdateCheckOption
      /// may be rewritten by CheckForUpdates in between.
      /// </summary>
      private static AppSettingsClass oAppSettings = new AppSettingsClass();

      /// <summary>
      /// Gets information about the current license
      /// </summary>
      public static Licensing.ILicense LicenseInfo
      {
         get
         {
            // Returns null if read before RunApplication has created the license.
            return oLicense;
         }
      }

      /// <summary>
      /// Gets the user settings for the application
      /// </summary>
      public static AppSettingsInterface AppSettings
      {
         get
         {
            return oAppSettings;
         }
      }

      /// <summary>
      /// Gets the name of the application
      /// </summary>
      public static string ProductName
      {
         get
         {
            return oAppInfo.Name;
         }
      }

      /// <summary>
      /// Displays the online Help file
      /// </summary>
      public static void ShowOnlineHelp()
      {
         try
         {
            // Saved so the process-wide working directory can be put back once the help launch has
            // been started.
            string strCurrentDir = Environment.CurrentDirectory;

            // Set the current directory to the application's starting directory;
            // this resolves the issue where shortcut (URL type) files do not start
            // in the proper working directory
            Environment.CurrentDirectory = System.Windows.Forms.Application.StartupPath;
            ProcessStartInfo startInfo = new ProcessStartInfo();
            // On NT-based Windows the help file goes to cmd's start command, which opens it
            // through its file association; on other platforms start.exe receives the file name
            // directly.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
               startInfo.FileName = "cmd.exe";
               startInfo.Arguments = "/c start " + oAppInfo.HelpFile;
            }
            else
            {
               startInfo.FileName = "start.exe";
               startInfo.Arguments = oAppInfo.HelpFile;
            }
            // Hides the console window that cmd.exe would otherwise flash up.
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            Process process = Process.Start(startInfo);
            if (process == null)
                MessageBox.Show("Could not find the Online Help.  If you need further assistance, please contact Northbeam Labs.", "Online Help", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            // Restores the caller's working directory, since the change above affects the whole
            // process.
            Environment.CurrentDirectory = strCurrentDir;
         }
         catch
         {
            MessageBox.Show("Could not launch the Online Help.  If you need further assistance, please contact Northbeam Labs.", "Online Help", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
         }
      }

      /// <summary>
      /// Displays the PDF manual
      /// </summary>
      public static void ShowManual()
      {
         try
         {
            string strPath = string.Empty;
            // Finds the PDF viewer's open command in two steps: the default value of HKCR\.pdf
            // names a file type, and that type's Shell\Open\Command default value holds the
            // command line.
            RegistryKey rkClasses = Registry.ClassesRoot;
            if (rkClasses != null)
            {
               RegistryKey rkPDF = rkClasses.OpenSubKey(".pdf");
               if (rkPDF != null)
               {
                  string strValue = (string)rkPDF.GetValue(string.Empty, string.Empty);
                  // If .pdf has no default value, strValue is empty and the lookup becomes
                  // "\Shell\Open\Command", which normally does not exist, leaving strPath empty.
                  RegistryKey rkPDFShell = rkClasses.OpenSubKey(strValue + "\\Shell\\Open\\Command");
                  if (rkPDFShell != null)
                  {
                     strPath = (string)rkPDFShell.GetValue(string.Empty, string.Empty);
                     rkPDFShell.Close();
                  }
                  rkPDF.Close();
               }
               rkClasses.Close();
            }
            // An empty command means no PDF viewer is registered, so the manual is not opened at
            // all.
            if ((strPath == null) || (strPath == string.Empty))
            {
               MessageBox.Show("Could not launch Adobe Acrobat® Reader®.  This program is required for viewing the electronic documentation in .PDF format."
                  + "  If you need further assistance, please contact Northbeam Labs.", "Adobe Reader not found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
               return;
            }
            else
            {
               // ManualFile is resolved relative to the executable's folder, not the current
               // working directory.
               string strManualPath = Path.Combine(System.Windows.Forms.Application.StartupPath, oAppInfo.ManualFile);
               if (!File.Exists(strManualPath))
               {
                  MessageBox.Show("The manual '" + strManualPath + "' is missing.  It may have been accidentally deleted."
                     + "  If you need further assistance, please contact Northbeam Labs.", "Manual not found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                  return;
               }
               else
               {
                  // Starting a document path opens it through its file association, which is why
                  // the viewer lookup above is done first.
                  Process process = Process.Start(strManualPath);
                  if (process == null)
                  {
                     MessageBox.Show("Could not launch Adobe Acrobat® Reader®.  This program is required for viewing the electronic documentation in .PDF format."
                        + "  If you need further assistance, please contact Northbeam Labs.", "Adobe Reader not found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                  }
               }
            }
         }
         catch
         {
            MessageBox.Show("Could not launch Adobe Acrobat® Reader®.  This program is required for viewing the electronic documentation in .PDF format."
               + "  If you need further assistance, please contact Northbeam Labs.", "Adobe Reader", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
         }
      }

      /// <summary>
      /// Displays the company website
      /// </summary>
      public static void ShowWebsite()
      {
         try
         {
            Process.Start("http://www.northbeamlabs.example/");
         }
         catch
         {
            MessageBox.Show("The Northbeam Labs website could not be automatically launched."
               + "  Please use your web browser to visit http://www.northbeamlabs.example.", "Website", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
         }
      }

      /// <summary>
      /// Opens an email window to send a message to customer support
      /// </summary>
      public static void EmailSupport()
      {
         try
         {
            string strShortName = oAppInfo.ShortName;
            // Only '/' and spaces are percent-encoded; for example, a short name of "Foo/Bar Tool"
            // gives the subject "Foo%2FBar%20Tool%20Support".
            strShortName = strShortName.Replace("/", "%2F");
            strShortName = strShortName.Replace(" ", "%20");
            Process.Start("mailto:support@northbeamlabs.example?subject=" + strShortName + "%20Support");
         }
         catch
         {
            MessageBox.Show("An email could not be generated.  There may not be an installed email client.", "Email", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
         }
      }

      /// <summary>
      /// Displays the required academic use restriction message box
      /// </summary>
      public static void ShowAcademicUseRestriction()
      {
         MessageBox.Show("Use of this service is restricted to non-commercial academic use (school-sponsored field study programs are allowed).  Students using this service must be enrolled in the accredited academic institution to which the service is licensed at the time of use.  Faculty of the licensed institution may use the service for non-commercial academic research projects subject to the license limitations.",
            "Academic Use Restriction");
      }

      /// <summary>
      /// Displays the online Help for the specified topic
      /// </summary>
      public static void ShowHelpTopic(Control ctrl, string strHelpTopic)
      {
         // A null control falls back to the active form; if no form is active either, no help is
         // shown.
         if (ctrl == null)
            ctrl = Form.ActiveForm;
         if (ctrl != null)
            Help.ShowHelp(ctrl, oAppInfo.HelpFile, strHelpTopic + ".htm");
      }

      /// <summary>
      /// Displays the online Help for the specified topic
      /// </summary>
      public static void ShowHelpTopic(Form frm)
      {
         // The topic comes from the form's Name plus ".htm", but help is parented to whichever
         // form is active, and nothing happens when none is.
         if (Form.ActiveForm != null)
            Help.ShowHelp(Form.ActiveForm, oAppInfo.HelpFile, frm.Name + ".htm");
      }

      /// <summary>
      /// Check for new versions of the application
      /// </summary>
      public static void CheckForUpdates(bool bDisplayUpToDateMessage = false)
      {
         // With updates disabled the method returns silently, even when bDisplayUpToDateMessage is
         // true.
         if (oAppSettings.UpdateCheckOption != WebUpdateCheckOptions.Disable)
         {
            string strCurrentVersion = Assembly.LoadFile(System.Windows.Forms.Application.ExecutablePath).GetName().Version.ToString();
            strCurrentVersion = strCurrentVersion.TrimEnd(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });
            strCurrentVersion = strCurrentVersion.TrimEnd(new char[] { '.' });

            // A null result means no update information was retrieved; a message appears only when
            // the caller asked for feedback.
            WebUpdateCheck.UpdateInfo oInfo = WebUpdateCheck.CheckForUpdate(oAppInfo.AppID.ToUpper(), strCurrentVersion);
            if (oInfo == null)
            {
               if (bDisplayUpToDateMessage)
                  MessageBox.Show("The update check could not retrieve any update information.  You may not be connected to the Internet.", "Update Check", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (((oAppSettings.UpdateCheckOption == WebUpdateCheckOptions.Latest) && (WebUpdateCheck.CompareVersions(oInfo.Latest.Version, strCurrentVersion) > 0))
               || ((oAppSettings.UpdateCheckOption == WebUpdateCheckOptions.Update) && (WebUpdateCheck.CompareVersions(oInfo.Update.Version, strCurrentVersion) > 0)))
            {
               // The dialog opens only when CompareVersions returns a positive value for the
               // channel the setting selects, the Latest version or the Update version.
               VersionUpdateForm frm = new VersionUpdateForm();
               frm.Initialize(oInfo, oAppSettings.UpdateCheckOption, true);
               frm.ShowDialog();
               // The user can change the update option inside the dialog; the new choice is stored
               // in the shared settings and saved when RunApplication ends.
               if (oAppSettings.UpdateCheckOption != frm.UpdateOption)
                  oAppSettings.UpdateCheckOption = frm.UpdateOption;
               // A form shown with ShowDialog is not disposed when it closes, so it is disposed
               // here.
               frm.Dispose();
            }
            else if (bDisplayUpToDateMessage)
               MessageBox.Show("Your software is up to date.", "Update Check", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
         }
      }

      /// <summary>
      /// Displays the online version history of the application
      /// </summary>
      public static void ShowVersionHistory()
      {
         string strCurrentVersion = Assembly.LoadFile(System.Windows.Forms.Application.ExecutablePath).GetName().Version.ToString();
         strCurrentVersion = strCurrentVersion.TrimEnd(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });
         strCurrentVersion = strCurrentVersion.TrimEnd(new char[] { '.' });
         // Only the launch below is guarded; an exception thrown while building the link reaches
         // the caller.
         string strLink = WebUpdateCheck.GetHistoryLink(oAppInfo.AppID.ToUpper(), strCurrentVersion);
         try
         {
            Process.Start(strLink);
         }
         catch
         {
            MessageBox.Show(String.Format("The version history webpage could not be automatically launched."
               + "  Please use your web browser to visit {0}.", strLink), "Website", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
         }
      }

      /// <summary>
      /// Displays the license manager
      /// </summary>
      public static void ShowLicenseManager()
      {
         // The license is refreshed after the manager closes so that LicenseType reflects any
         // license entered; the retry loop in RunApplication relies on this.
         oLicenseManager.DisplayManager();
         // Requires RunApplication to have created the license object first.
         oLicense.RefreshLicenseInfo();
      }

      #region Application Procedure
      /// <summary>
      /// Runs the application:  this starts the application in its entirety.
      /// It handles license checking, the application splash screen, the application
      /// form, and finally saves the application settings.
      /// </summary>
      public static void RunApplication(params string[] astrArguments)
      {
         // The file stream for writing the trace output
         FileStream oTraceFileStream = null;

         // A general try-catch-finally set to handle all the major errors
         try
         {
            // Determine whether a trace has been requested
            if (astrArguments.Select(s => s.ToLower()).Contains("/trace"))
            {
               // Open the trace file stream
               oTraceFileStream = new FileStream(Path.Combine(Path.GetTempPath(), FileHelpers.MakeFileNameCompatible(oAppInfo.ShortName) + " Trace.txt"), FileMode.Create);
               // Assign the file stream to be the .NET trace listener
               System.Diagnostics.Trace.Listeners.Add(new TextWriterTraceListener(oTraceFileStream));
               // Insert a header for the trace file
               Trace.WriteLine(String.Format("Trace for {0} on {1} {2}", oAppInfo.ShortName, DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()));
            }

            // Initialize the Windows Forms functionality
            System.Windows.Forms.Application.EnableVisualStyles();
            // Both calls must come before any window is created, so they run before the first
            // message box.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            // Load the application's settings
            if (!oAppSettings.Load())
               MessageBox.Show("There was an error reading the application settings.", oAppInfo.ShortName + " Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            // Create the license object
            oLicense = new LicenseType();

            // Check if there is a valid license
            if (oLicense.LicenseType == Licensing.LicenseTypes.NotLicensed)
            {
               // If there is no valid license, display the license manager now
               if (MessageBox.Show("A valid license was not found.  Would you like to enter one now?\n\n(If no license is entered, "
                  + oAppInfo.ShortName + " will operate in demonstration mode)", oAppInfo.ShortName + " license not found"
                  , MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
               {
                  // Reopens the license manager until a license is found or the user picks Cancel;
                  // with no license the application continues in demonstration mode.
                  do
                  {
                     // This refreshes oLicense, so the loop condition sees the result of the
                     // user's entry.
                     ShowLicenseManager();
                  } while ((oLicense.LicenseType == Licensing.LicenseTypes.NotLicensed)
                     && (MessageBox.Show("A valid license could still not be found.  Click Retry to try again or Cancel to operate in demo mode."
                     , oAppInfo.ShortName + " license not found", MessageBoxButtons.RetryCancel, MessageBoxIcon.Asterisk) == DialogResult.Retry));
               }
            }

            // Display the splash screen
            System.Windows.Forms.Application.Run(new SplashForm(oAppInfo));

            // Create an instance of the application's main form
            ConstructorInfo oConstructor = typeof(ApplicationFormClass).GetConstructor(new[] { typeof(string[]) });
            // The main form type must declare a public constructor that takes string[]; the
            // command-line arguments, including any "/trace", are passed through to it.
            if (oConstructor == null)
            {
               // Programmer error - there is no appropriate constructor
               throw new Exception("Programmer error!  There is no appropriate constructor.  You really screwed up!");
            }

            // Display the application's main form
            System.Windows.Forms.Application.Run((ApplicationFormClass)oConstructor.Invoke(new object[] { astrArguments }));

            // Save the application settings
            if (!oAppSettings.Save())
               MessageBox.Show("There was an error writing the application settings.", oAppInfo.ShortName + " Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
         }
         catch (Exception oExc)
         {
            // Display a crash report
            CrashReportForm.Show("An unexpected error has occurred and " + oAppInfo.ShortName + " must close."
               + "  Please report this problem to Northbeam Labs.", oAppInfo.ShortName + " Fatal Error", oExc);
         }
         finally
         {
            // Close the trace file stream
            if (oTraceFileStream != null)
            {
               // Flushes buffered trace output before the stream is closed, including when a crash
               // report was shown.
               System.Diagnostics.Trace.Flush();
               oTraceFileStream.Close();
            }
         }
      }
      #endregion
   }
}
