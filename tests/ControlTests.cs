/*
 * Drives the status-strip and error-list controls through their public members. Where a button
 * must be clicked, the test picks it by index in the strip's Items collection, so these tests
 * depend on the fixed order in which each strip builds its items. Each strip is placed on a form
 * that is shown before the strip is used. The assembly-level attribute turns off parallel test
 * runs for the whole test assembly. This makes these UI tests, and the tests that touch shared
 * trace listeners, the console or files, run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Application;
using BRASATEC.Forms.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRASATEC.Application.Tests
{
    public class ControlTests
    {
        [Fact]
        public void ErrorChecklistViewShowsOneRowPerEntryOrTheNoErrorsRow()
        {
            using (ErrorChecklistView view = new ErrorChecklistView())
            {
                view.ErrorList = new[]
                {
                    new ErrorQueryInfo(ErrorQueryType.Info, "i"),
                    new ErrorQueryInfo(ErrorQueryType.Warning, "w"),
                    new ErrorQueryInfo(ErrorQueryType.Error, "e"),
                    new ErrorQueryInfo(ErrorQueryType.OK, "o")
                };
                // Each entry becomes one row, in input order. The row text is the entry's message,
                // and the image key is the name of its type.
                Assert.Equal(new[] { "i", "w", "e", "o" }, view.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal(new[] { "Info", "Warning", "Error", "OK" }, view.Items.Cast<ListViewItem>().Select(i => i.ImageKey));

                // An empty list does not leave the view blank. Exactly one placeholder row
                // appears, showing NoErrorsText with the OK image.
                view.ErrorList = new ErrorQueryInfo[0];
                Assert.Single(view.Items);
                Assert.Equal(view.NoErrorsText, view.Items[0].Text);
                Assert.Equal("OK", view.Items[0].ImageKey);
            }
        }

        [Fact]
        public void MultiStatusStripShowsMessagesProgressCancelAndErrors()
        {
            using (Form frm = new Form())
            {
                MultiStatusStrip strip = new MultiStatusStrip();
                frm.Controls.Add(strip);
                frm.Show();

                int iLinks = 0;
                strip.LinkClicked += (s, e) => iLinks++;
                strip.SetDefaultMessage("Ready");
                strip.DefaultIsLink = true;
                strip.RestoreDefaultMessage();
                Assert.Equal("Ready", strip.GetMessage());
                // The item at index 5 is clicked while the default message shows, and with
                // DefaultIsLink set this click raises LinkClicked. The click after SetMessage
                // replaces the default is expected not to raise it, so the count stays at 1.
                strip.Items[5].PerformClick();
                // The message is built like a composite format string, so "Step {0}" with 2 gives
                // "Step 2".
                strip.SetMessage("Step {0}", 2);
                Assert.Equal("Step 2", strip.GetMessage());
                strip.Items[5].PerformClick();
                Assert.Equal(1, iLinks);

                bool bCanceledEvent = false;
                strip.Canceled += (s, e) => bCanceledEvent = true;
                strip.EnableCancel(true);
                strip.Begin();
                Assert.True(strip.ShowProgress);
                // The arguments are minimum 0, maximum 10 and step 2. After SetPosition(4),
                // IncrementPosition adds one step, giving 6.
                strip.SetParameters(0, 10, 2);
                strip.SetPosition(4, "four");
                strip.IncrementPosition("six");
                Assert.Equal(6, strip.ProgressValue);
                // CheckForCancel stays false until the cancel item at index 8 is clicked. That
                // click raises Canceled and makes later checks return true.
                Assert.False(strip.CheckForCancel());
                strip.Items[8].PerformClick();
                Assert.True(bCanceledEvent);
                Assert.True(strip.CheckForCancel());
                strip.End();
                Assert.False(strip.ShowProgress);

                // ShowChecking makes the first two items visible while errors are still being
                // gathered.
                strip.SetShowErrors(ErrorDisplayStatus.ShowChecking);
                Assert.True(strip.Items[0].Available && strip.Items[1].Available);
                // With a list of results, the drop-down at index 3 shows and the item at index 0
                // hides. The drop-down gets one entry per result, in the given order.
                strip.SetShowErrors(ErrorDisplayStatus.Show, new[] { new ErrorQueryInfo(ErrorQueryType.Warning, "w"), new ErrorQueryInfo(ErrorQueryType.Info, "i") });
                ToolStripDropDownButton dropErrors = (ToolStripDropDownButton)strip.Items[3];
                Assert.True(dropErrors.Available);
                Assert.False(strip.Items[0].Available);
                Assert.Equal("Warnings found.  Click to show.", dropErrors.Text);
                Assert.Equal(new[] { "w", "i" }, dropErrors.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                // An empty result list swaps the drop-down for the item at index 2.
                strip.SetShowErrors(ErrorDisplayStatus.Show, new ErrorQueryInfo[0]);
                Assert.True(strip.Items[2].Available);
                Assert.False(dropErrors.Available);
                // Hide leaves none of the first four items visible.
                strip.SetShowErrors(ErrorDisplayStatus.Hide);
                Assert.False(strip.Items.Cast<ToolStripItem>().Take(4).Any(i => i.Available));
            }
        }

        [Fact]
        public void StatusStripExShowsMessagesProgressAndCancel()
        {
            using (Form frm = new Form())
            {
                StatusStripEx strip = new StatusStripEx();
                frm.Controls.Add(strip);
                frm.Show();

                int iLinks = 0;
                strip.LinkClicked += (s, e) => iLinks++;
                strip.DefaultIsLink = true;
                // The link click is counted even before a default message is set.
                strip.Items[0].PerformClick();
                Assert.Equal(1, iLinks);
                strip.SetDefaultMessage("Idle");
                strip.RestoreDefaultMessage();
                Assert.Equal("Idle", strip.GetMessage());
                strip.Items[0].PerformClick();
                // Of the two clicks around this call, together they are expected to add one to the
                // count, bringing it to 2.
                strip.SetMessage("Busy {0}", 1);
                strip.Items[0].PerformClick();
                Assert.Equal("Busy 1", strip.GetMessage());
                Assert.Equal(2, iLinks);

                strip.EnableCancel(true);
                strip.Begin();
                // Range 0 to 4 with step 1. Position 1 plus one increment gives 2.
                strip.SetParameters(0, 4, 1);
                strip.SetPosition(1, "one");
                strip.IncrementPosition("two");
                Assert.Equal(2, strip.ProgressValue);
                // The cancel item at index 2 becomes visible once cancel is enabled and progress
                // has begun.
                Assert.True(strip.Items[2].Available);
                strip.Items[2].PerformClick();
                Assert.True(strip.CheckForCancel());
                strip.End();
                Assert.False(strip.ShowProgress);
                // A new Begin clears the cancel request left over from the previous run.
                strip.Begin();
                Assert.False(strip.CheckForCancel());
            }
        }
    }
}
