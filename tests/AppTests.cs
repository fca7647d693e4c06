/*
 * Exercises the AldeTix instantiation aliased as App through small test types: an info class, a
 * licence and a manager that count calls in static fields, settings whose Load can be made to
 * throw, and a main form that records its arguments and closes once shown. DialogAnswerer answers
 * the modal windows App opens and records their captions, and UpdateServer runs a local Python
 * server on port 8766. Static counters and flags outlive each test, so tests read a baseline first
 * and reset any flag they set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using BRASATEC.Application.Licensing;
using BRASATEC.Forms;
using Xunit;
using App = BRASATEC.Application.AldeTix<BRASATEC.Application.Tests.AppTests.TestInfo, BRASATEC.Application.Tests.AppTests.TestLicense,
    BRASATEC.Application.Tests.AppTests.TestLicenseManager, BRASATEC.Application.IApplicationSettings,
    BRASATEC.Application.Tests.AppTests.TestSettings, BRASATEC.Application.Tests.AppTests.TestForm>;

namespace BRASATEC.Application.Tests
{
    public class AppTests
    {
        public class TestInfo : IApplicationInfo
        {
            public string AppID { get { return "Example"; } }
            public string Name { get { return "Test Application"; } }
            /// <summary>
            /// The colon and the slash let the trace test see them turned into underscores in the
            /// trace file's name.
            /// </summary>
            public string ShortName { get { return "Test: A/B"; } }
            public string HelpFile { get { return "Test.chm"; } }
            public string ManualFile { get { return "Test.pdf"; } }
            /// <summary>
            /// The splash test expects this 120 by 60 size back as the splash form's client size.
            /// </summary>
            public Image SplashBackground { get { return new Bitmap(120, 60); } }
            public SplashInfoItem[] SplashInfo { get { return new[] { new SplashInfoItem { Text = "Test", ForeColor = Color.White } }; } }
        }

        public class TestLicense : ILicense
        {
            public static int iRefreshed;
            public string User { get { return string.Empty; } }
            public string Serial { get { return string.Empty; } }
            public LicenseTypes LicenseType { get { return LicenseTypes.NotLicensed; } }
            public string AdditionalInfo { get { return string.Empty; } }
            public bool IsRegistered { get { return false; } }
            public void RefreshLicenseInfo() { iRefreshed++; }
            public int GetLimit(string strLimit) { return 0; }
        }

        public class TestLicenseManager : ILicenseManager
        {
            public static int iDisplayed;
            public override void DisplayManager() { iDisplayed++; }
        }

        public class TestSettings : IApplicationSettings
        {
            /// <summary>
            /// When set, Load throws instead of returning, which the crash test uses to make
            /// startup fail.
            /// </summary>
            public static bool bFailLoad;
            public static int iSaved;
            public System.Globalization.CultureInfo CurrentCulture { get; set; }
            public WebUpdateCheckOptions UpdateCheckOption { get; set; }
            public bool Load()
            {
                if (bFailLoad)
                    throw new InvalidOperationException("settings broken");
                return true;
            }
            public bool Save() { iSaved++; return true; }
            public object GetSetting(string strSettingName) { return null; }
        }

        public class TestForm : Form
        {
            public static string[] astrReceived;
            public TestForm() { }
            public TestForm(string[] astrArgs)
            {
                astrReceived = astrArgs;
                // Closing on Shown lets RunApplication return without a user.
                Shown += (s, e) => Close();
            }
        }

        /// <summary>
        /// Answers each modal window that opens while it lives, recording the captions.
        /// </summary>
        public sealed class DialogAnswerer : IDisposable
        {
            public List<string> Captions = new List<string>();
            private HashSet<Form> setAnswered = new HashSet<Form>();
            private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };

            public DialogAnswerer(Func<Form, int, DialogResult> answer)
            {
                // A Windows Forms timer ticks on this thread only while a message loop runs, so
                // answers are given every 200 ms while App waits in ShowDialog or Application.Run.
                timer.Tick += (s, e) =>
                {
                    // ToArray takes a snapshot before any form is answered, and setAnswered keeps
                    // a window that is still closing from being answered twice.
                    foreach (Form frm in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal && !setAnswered.Contains(f)).ToArray())
                    {
                        setAnswered.Add(frm);
                        Captions.Add(frm.Text);
                        // The index is the zero-based order in which windows were seen; setting
                        // DialogResult on a modal form closes it with that result.
                        frm.DialogResult = answer(frm, Captions.Count - 1);
                    }
                };
                timer.Start();
            }

            public void Dispose()
            {
                timer.Dispose();
            }
        }

        /// <summary>
        /// Runs the update server stand-in on this machine with the given releases.
        /// </summary>
        public sealed class UpdateServer : IDisposable
        {
            private Process process;

            public UpdateServer(string strReleasesJson)
            {
                // Four levels above the test binaries' folder is taken as the root that holds the
                // stubs folder.
                string strRoot = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
                string strReleases = Path.GetTempFileName();
                File.WriteAllText(strReleases, strReleasesJson);
                // The script receives port 8766 and the path of the JSON file listing releases per
                // application ID.
                process = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" 8766 \"{1}\"",
                    Path.Combine(strRoot, "stubs", "update-server", "server.py"), strReleases)) { UseShellExecute = false, RedirectStandardError = true });
                // Tries to connect up to 50 times, 100 ms apart, about five seconds in all; after
                // the last failure it returns without an exception.
                for (int i = 0; i < 50; i++)
                {
                    try
                    {
                        new TcpClient("127.0.0.1", 8766).Close();
                        return;
                    }
                    catch (SocketException)
                    {
                        Thread.Sleep(100);
                    }
                }
            }

            public void Dispose()
            {
                // Waiting after Kill frees port 8766 before the next test starts its own server.
                process.Kill();
                process.WaitForExit();
            }
        }

        [Fact]
        public void RunApplicationTracesOffersTheLicenceManagerAndRunsTheMainForm()
        {
            // This is ShortName with its colon and slash replaced by underscores, as
            // MakeFileNameCompatible gives; the file is deleted first so an old trace cannot pass
            // the check.
            string strTrace = Path.Combine(Path.GetTempPath(), "Test_ A_B Trace.txt");
            File.Delete(strTrace);
            TestSettings.bFailLoad = false;
            int iDisplayed = TestLicenseManager.iDisplayed;
            int iSaved = TestSettings.iSaved;
            // Three prompts are expected, and the answers Yes and Retry are matched by two
            // DisplayManager calls; Cancel is the last answer.
            DialogResult[] aAnswers = { DialogResult.Yes, DialogResult.Retry, DialogResult.Cancel };
            using (DialogAnswerer answerer = new DialogAnswerer((f, i) => aAnswers[i]))
            {
                // Both arguments are expected to reach TestForm unchanged, the /TRACE switch
                // included.
                App.RunApplication("/TRACE", "file.dat");
                Assert.Equal(Enumerable.Repeat("Test: A/B license not found", 3), answerer.Captions);
            }
            Assert.Equal(iDisplayed + 2, TestLicenseManager.iDisplayed);
            Assert.Equal(new[] { "/TRACE", "file.dat" }, TestForm.astrReceived);
            Assert.Equal(iSaved + 1, TestSettings.iSaved);
            Assert.StartsWith("Trace for Test: A/B on", File.ReadAllText(strTrace));
        }

        [Fact]
        public void RunApplicationShowsACrashReportForAnException()
        {
            // With Load throwing, the only modal window expected is the fatal error report
            // captioned with ShortName.
            TestSettings.bFailLoad = true;
            try
            {
                using (DialogAnswerer answerer = new DialogAnswerer((f, i) => DialogResult.OK))
                {
                    App.RunApplication();
                    Assert.Equal(new[] { "Test: A/B Fatal Error" }, answerer.Captions);
                }
            }
            finally
            {
                // The flag is reset in finally because it is static and would make every later run
                // fail.
                TestSettings.bFailLoad = false;
            }
        }

        [Fact]
        public void ShowLicenseManagerDisplaysTheManagerAndRefreshesTheLicence()
        {
            // Runs the application once, answering every prompt No, before the counters are read.
            using (new DialogAnswerer((f, i) => DialogResult.No))
            {
                App.RunApplication();
            }
            int iDisplayed = TestLicenseManager.iDisplayed;
            int iRefreshed = TestLicense.iRefreshed;
            App.ShowLicenseManager();
            Assert.Equal(iDisplayed + 1, TestLicenseManager.iDisplayed);
            // A single call is expected to display the manager once and refresh the licence once.
            Assert.Equal(iRefreshed + 1, TestLicense.iRefreshed);
        }

        /// <summary>
        /// Writes an executable script into a new temp folder that records its arguments in the file returned.
        /// </summary>
        private static string RecordingScript(string strName, out string strFolder)
        {
            strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strFolder);
            string strScript = Path.Combine(strFolder, strName);
            string strRecord = strScript + ".args";
            // The shell script writes all its arguments as one line into its own path plus .args.
            File.WriteAllText(strScript, "#!/bin/sh\necho \"$*\" > \"" + strRecord + "\"\n");
            // The file must be executable before a process start can run it.
            Process.Start("chmod", "+x \"" + strScript + "\"").WaitForExit();
            return strRecord;
        }

        private static string WaitForFile(string strFile)
        {
            // Polls for about five seconds; the extra 100 ms lets the script finish writing, and
            // Trim drops echo's newline. A file that never appears makes ReadAllText throw.
            for (int i = 0; i < 50 && !File.Exists(strFile); i++)
                Thread.Sleep(100);
            Thread.Sleep(100);
            return File.ReadAllText(strFile).Trim();
        }

        [Fact]
        public void HelpCallsReachTheShellTheHelpViewerAndTheManualMessage()
        {
            string strStartFolder, strViewerFolder;
            string strStartRecord = RecordingScript("start.exe", out strStartFolder);
            string strViewerRecord = RecordingScript("help-viewer", out strViewerFolder);
            string strPath = Environment.GetEnvironmentVariable("PATH");
            // The start.exe script in the first PATH folder is expected to be what ShowOnlineHelp
            // runs, with the help file name as its argument.
            Environment.SetEnvironmentVariable("PATH", strStartFolder + Path.PathSeparator + strPath);
            // The help topic is expected to open through the program this variable names, given
            // the file name, two colons and the topic's page.
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", Path.Combine(strViewerFolder, "help-viewer"));
            try
            {
                App.ShowOnlineHelp();
                Assert.Equal("Test.chm", WaitForFile(strStartRecord));
                using (Control ctrl = new Control())
                {
                    App.ShowHelpTopic(ctrl, "Topic");
                }
                Assert.Equal("Test.chm::/Topic.htm", WaitForFile(strViewerRecord));
            }
            finally
            {
                // Both variables are restored in finally, so a failed assertion cannot leave the
                // recording scripts in place for other tests.
                Environment.SetEnvironmentVariable("PATH", strPath);
                Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", null);
            }
            using (DialogAnswerer answerer = new DialogAnswerer((f, i) => DialogResult.OK))
            {
                App.ShowManual();
                // ShowManual is expected to show exactly one message, about the reader it could
                // not find.
                Assert.Equal(new[] { "Adobe Reader not found" }, answerer.Captions);
            }
        }

        [Fact]
        public void VendorContactCallsEachEndInTheirMessage()
        {
            using (DialogAnswerer answerer = new DialogAnswerer((f, i) => DialogResult.OK))
            {
                App.ShowWebsite();
                App.EmailSupport();
                App.ShowAcademicUseRestriction();
                // Each call is expected to show exactly one message, in call order.
                Assert.Equal(new[] { "Website", "Email", "Academic Use Restriction" }, answerer.Captions);
            }
        }

        [Fact]
        public void CheckForUpdatesShowsTheUpdateWindowAndStoresTheOptionChosen()
        {
            List<string> lstSeen = new List<string>();
            Func<Form, int, DialogResult> answer = (f, i) =>
            {
                VersionUpdateForm frm = f as VersionUpdateForm;
                // A VersionUpdateForm is recorded by kind rather than caption because its caption
                // is also Update Check, so any later Update Check entries come from other windows.
                lstSeen.Add(frm != null ? "update window" : f.Text);
                if (frm != null)
                    frm.Controls.OfType<RadioButton>().Single(rb => rb.Text.Contains("updates to my version")).Checked = true;
                return DialogResult.OK;
            };
            // Starting from Latest lets the assertion below show that the choice made in the
            // window was stored.
            App.AppSettings.UpdateCheckOption = WebUpdateCheckOptions.Latest;
            using (new UpdateServer("{\"EXAMPLE\": [\"1.0.0\", \"99.0.0\"]}"))
            using (new DialogAnswerer(answer))
            {
                App.CheckForUpdates(true);
                Assert.Equal(WebUpdateCheckOptions.Update, App.AppSettings.UpdateCheckOption);
                App.CheckForUpdates(true);
                App.ShowVersionHistory();
            }
            using (new DialogAnswerer(answer))
            {
                // The server is stopped by now; these three calls together are expected to add a
                // single entry to the list.
                App.CheckForUpdates(false);
                App.CheckForUpdates(true);
                App.AppSettings.UpdateCheckOption = WebUpdateCheckOptions.Disable;
                App.CheckForUpdates(true);
            }
            Assert.Equal(new[] { "update window", "Update Check", "Website", "Update Check" }, lstSeen);
        }

        [Fact]
        public void CheckForUpdateReadsTheServersAnswerAndIsNullWhileItIsDown()
        {
            using (new UpdateServer("{\"EXAMPLE\": [\"1.0.0\", \"1.2.0\", \"2.0.0\"]}"))
            {
                // For version 1.0 the expected newest release is 2.0.0 and the newest update
                // 1.2.0.
                WebUpdateCheck.UpdateInfo oInfo = WebUpdateCheck.CheckForUpdate("EXAMPLE", "1.0");
                Assert.Equal("2.0.0", oInfo.Latest.Version);
                Assert.Equal("1.2.0", oInfo.Update.Version);
                Assert.Null(WebUpdateCheck.CheckForUpdate("UNKNOWN", "1.0"));
            }
            // With the server stopped the download fails, and the catch returns null.
            Assert.Null(WebUpdateCheck.CheckForUpdate("EXAMPLE", "1.0"));
            // The expected prefix is the local server on port 8766, so the test host's
            // UpdateServer setting must name it.
            Assert.Equal("http://127.0.0.1:8766/history?app=EXAMPLE&version=1.0", WebUpdateCheck.GetHistoryLink("EXAMPLE", "1.0"));
        }

        [Fact]
        public void VersionUpdateFormPresetsTheGivenOption()
        {
            WebUpdateCheck.UpdateInfo oInfo = new WebUpdateCheck.UpdateInfo
            {
                Latest = new WebUpdateCheck.ReleaseInfo { Version = "2.0" },
                Update = new WebUpdateCheck.ReleaseInfo { Version = "1.1" }
            };
            // Each enumeration value is expected to pass through Initialize and the radio buttons
            // and come back from UpdateOption.
            foreach (WebUpdateCheckOptions enumOption in Enum.GetValues(typeof(WebUpdateCheckOptions)))
            {
                using (VersionUpdateForm frm = new VersionUpdateForm())
                {
                    frm.Initialize(oInfo, enumOption, false);
                    // Closing on Shown lets ShowDialog return without a user.
                    frm.Shown += (s, e) => frm.Close();
                    frm.ShowDialog();
                    Assert.Equal(enumOption, frm.UpdateOption);
                }
            }
        }

        [Fact]
        public void SplashFormClosesByItself()
        {
            Stopwatch watch = Stopwatch.StartNew();
            using (SplashForm frm = new SplashForm(new TestInfo()))
            {
                // Application.Run returns once the form's 2000 ms timer closes it.
                System.Windows.Forms.Application.Run(frm);
                Assert.Equal(new Size(120, 60), frm.ClientSize);
            }
            Assert.InRange(watch.Elapsed.TotalSeconds, 0.5, 10);
        }
    }
}
