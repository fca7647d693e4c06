/*
 * Checks that UsageTracking writes timestamped, comma-separated lines to its file. It also checks
 * that the file is deleted when tracking is switched off or grows past its size limit, and that
 * Diagnostics.Assert reports through the trace listeners. Listen swaps in a RecordingListener for
 * the length of one action, so only what that action traces is captured. It then puts the previous
 * listeners back, even if the action throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace BRASATEC.Application.Tests
{
    public class TrackingTests
    {
        /// <summary>
        /// Collects what reaches the trace listeners.
        /// </summary>
        private class RecordingListener : System.Diagnostics.TraceListener
        {
            /// <summary>
            /// Write and WriteLine both go to Lines. Fail keeps only the message in Failures and
            /// drops the detail.
            /// </summary>
            public List<string> Lines = new List<string>();
            public List<string> Failures = new List<string>();
            public override void Write(string strMessage) { Lines.Add(strMessage); }
            public override void WriteLine(string strMessage) { Lines.Add(strMessage); }
            public override void Fail(string strMessage, string strDetail) { Failures.Add(strMessage); }
        }

        private static RecordingListener Listen(Action action)
        {
            RecordingListener listener = new RecordingListener();
            // The current listeners are copied out before Clear, so they can be restored
            // afterwards.
            System.Diagnostics.TraceListener[] aoOld = new System.Diagnostics.TraceListener[System.Diagnostics.Trace.Listeners.Count];
            System.Diagnostics.Trace.Listeners.CopyTo(aoOld, 0);
            System.Diagnostics.Trace.Listeners.Clear();
            System.Diagnostics.Trace.Listeners.Add(listener);
            try
            {
                action();
            }
            finally
            {
                System.Diagnostics.Trace.Listeners.Clear();
                System.Diagnostics.Trace.Listeners.AddRange(aoOld);
            }
            return listener;
        }

        [Fact]
        public void UsageTrackingWritesOneLineAndDeletesTheFileWhenSwitchedOff()
        {
            // Switching tracking off and deleting the folder gives a clean start, so the file ends
            // up holding only the single line added next.
            UsageTracking.EnableTrackingData = false;
            string strFolder = Path.GetDirectoryName(UsageTracking.TrackingFilePath);
            if (Directory.Exists(strFolder))
                Directory.Delete(strFolder, true);
            UsageTracking.EnableTrackingData = true;
            UsageTracking.AddData("P", "id", "Open");
            string[] astrLines = File.ReadAllLines(UsageTracking.TrackingFilePath);
            Assert.Single(astrLines);
            // Each line is a timestamp ending in Z, followed by the three arguments in order,
            // separated by commas.
            Assert.Matches(new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\dZ,P,id,Open$"), astrLines[0]);

            UsageTracking.EnableTrackingData = false;
            Assert.False(File.Exists(UsageTracking.TrackingFilePath));
        }

        [Fact]
        public void UsageTrackingReportsAndRemovesTheFilePastItsMaximumSize()
        {
            UsageTracking.EnableTrackingData = true;
            int iAdded = 0;
            RecordingListener listener = Listen(() =>
            {
                do
                {
                    // Each line carries about 100 extra characters. The loop stops when the file
                    // disappears, or after 100 lines at most. Between 30 and 50 additions are
                    // expected before the size limit removes the file.
                    UsageTracking.AddData("P", "id" + iAdded, new string('x', 100));
                    iAdded++;
                } while (File.Exists(UsageTracking.TrackingFilePath) && iAdded < 100);
            });
            UsageTracking.EnableTrackingData = false;

            Assert.InRange(iAdded, 30, 50);
            // Every added record is also traced, so the traced line count equals the number of
            // additions, starting with id0.
            Assert.Equal(iAdded, listener.Lines.Count);
            Assert.Contains(",P,id0,", listener.Lines[0]);
        }

        [Fact]
        public void AssertReportsOnlyAnError()
        {
            RecordingListener listener = Listen(() =>
            {
                // Here a true first argument is what triggers a report. The overload without a
                // condition always reports. Each failure message is the source, a colon and a
                // space, then the text.
                Diagnostics.Assert(false, "Source", "not reported");
                Diagnostics.Assert(true, "Source", "reported");
                Diagnostics.Assert("Other", "always");
            });
            Assert.Equal(new[] { "Source: reported", "Other: always" }, listener.Failures);
        }
    }
}
