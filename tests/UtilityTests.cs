/*
 * Exercises assorted utilities. QuickSort sorts int and double arrays in place. Trace is checked
 * for composite formatting. The ThreadPool runs queued work on background threads, retires idle
 * workers, and holds work back while its memory estimate exceeds available memory.
 * UniqueIdentifier and UniqueLabelManager are checked for naming. UnlockModule is checked for its
 * three-step key exchange between instances that share a prime table. Dotted version strings are
 * checked for comparison.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BRASATEC.Application.Licensing;
using Xunit;

namespace BRASATEC.Application.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void QuickSortSortsIntegersAndDoubles()
        {
            // The duplicate 3 must survive the sort as two entries.
            int[] aiValues = { 5, 3, 9, 1, 3, 7, 2 };
            double[] adValues = { 2.5, -1.0, 0.0, 8.25 };
            new QuickSort().Sort(aiValues);
            new QuickSort().Sort(adValues);
            Assert.Equal(new[] { 1, 2, 3, 3, 5, 7, 9 }, aiValues);
            Assert.Equal(new[] { -1.0, 0.0, 2.5, 8.25 }, adValues);
        }

        [Fact]
        public void TraceWriteLineFormatsItsArguments()
        {
            StringWriter writer = new StringWriter();
            System.Diagnostics.TextWriterTraceListener listener = new System.Diagnostics.TextWriterTraceListener(writer);
            System.Diagnostics.Trace.Listeners.Add(listener);
            try
            {
                // This Trace is the project's class, which formats the string before passing it
                // on. The listener is removed in finally so it does not collect output from later
                // tests.
                Trace.WriteLine("{0} of {1}", 3, 4);
                System.Diagnostics.Trace.Flush();
            }
            finally
            {
                System.Diagnostics.Trace.Listeners.Remove(listener);
            }
            Assert.Contains("3 of 4", writer.ToString());
        }

        [Fact]
        public void ThreadPoolRunsEveryItemAndRetiresIdleWorkers()
        {
            ThreadPool pool = new ThreadPool();
            int iDone = 0;
            int iForeground = 0;
            // The first QueueWork argument is the item's memory estimate. Here it is 1, small
            // enough that every item may run.
            for (int i = 0; i < 20; i++)
                pool.QueueWork(1, () =>
                {
                    Interlocked.Increment(ref iDone);
                    if (!Thread.CurrentThread.IsBackground)
                        Interlocked.Increment(ref iForeground);
                });
            // Right after queuing, the pool has started at least one worker and no more than one
            // per processor.
            Assert.InRange(pool.ThreadCount, 1, Environment.ProcessorCount);
            DateTime dtLimit = DateTime.Now.AddSeconds(15);
            // Polls for up to 15 seconds until all 20 items have run and every idle worker has
            // exited.
            while ((iDone < 20 || pool.ThreadCount > 0) && DateTime.Now < dtLimit)
                Thread.Sleep(100);
            Assert.Equal(20, iDone);
            Assert.Equal(0, iForeground);
            Assert.Equal(0, pool.ThreadCount);
            pool.ShutDown();
        }

        [Fact]
        public void ThreadPoolHoldsBackTheHeadWhileItsEstimateExceedsMemory()
        {
            Assert.True(MemoryInfo.AvailableVirtualMemory > 0);
            ThreadPool pool = new ThreadPool();
            int iDone = 0;
            // The head item's estimate of long.MaxValue cannot fit in available memory. Both items
            // wait, since the small one behind it is not run ahead of the head. ShutDown then
            // empties the queue.
            pool.QueueWork(long.MaxValue, () => Interlocked.Increment(ref iDone));
            pool.QueueWork(1, () => Interlocked.Increment(ref iDone));
            Thread.Sleep(1500);
            Assert.Equal(0, iDone);
            Assert.Equal(2, pool.QueueLength);
            pool.ShutDown();
            Assert.Equal(0, pool.QueueLength);
        }

        [Fact]
        public void UniqueIdentifierGivesDistinctNamesAndLeavesNoFile()
        {
            string strFirst = UniqueIdentifier.Generate();
            string strSecond = UniqueIdentifier.Generate();
            Assert.False(string.IsNullOrEmpty(strFirst));
            Assert.NotEqual(strFirst, strSecond);
            // No file named after the identifier may remain in the temp folder.
            Assert.Empty(Directory.GetFiles(Path.GetTempPath(), strFirst + ".*"));
        }

        [Fact]
        public void UniqueLabelManagerTracksLabels()
        {
            UniqueLabelManager manager = new UniqueLabelManager();
            manager.Add("Alpha");
            manager.AddRange(new[] { "Beta", "Gamma" });
            // Matching is case-insensitive by default. Add throws on a duplicate unless its second
            // argument is false, and in that case the duplicate is not registered.
            Assert.False(manager.IsUnique("alpha"));
            Assert.Throws<Exception>(() => manager.Add("BETA"));
            manager.Add("BETA", false);
            manager.Remove("Gamma");
            Assert.True(manager.IsUnique("Gamma"));
            Assert.Equal(new[] { "Alpha", "Beta" }, manager.RegisteredLabels);
            // A taken label with no number of its own gets " (2)" appended.
            Assert.Equal("Alpha (2)", manager.Uniqueify("Alpha"));
            manager.CaseSensitive = true;
            Assert.True(manager.IsUnique("alpha"));
        }

        [Fact]
        public void UniqueifyNumbersByTheLabelsEnding()
        {
            UniqueLabelManager manager = new UniqueLabelManager();
            // Uniqueify continues a label's own numbering. "Run" becomes "Run (3)" because "Run
            // (2)" is taken. "Item7" becomes "Item9" because Item8 is taken. "A(1)" becomes "A(2)"
            // and "B[3]" becomes "B[4]". An untaken label comes back as it is. With false as the
            // second argument, the result is not registered, so it stays unique.
            manager.AddRange(new[] { "Run", "Run (2)", "Item7", "Item8", "A(1)", "B[3]", "Free" });
            Assert.Equal("Run (3)", manager.Uniqueify("Run"));
            Assert.Equal("Item9", manager.Uniqueify("Item7"));
            Assert.Equal("A(2)", manager.Uniqueify("A(1)"));
            Assert.Equal("B[4]", manager.Uniqueify("B[3]"));
            Assert.Equal("New", manager.Uniqueify("New", false));
            Assert.True(manager.IsUnique("New"));
            Assert.Equal("Free (2)", manager.Uniqueify("Free", false));
            Assert.True(manager.IsUnique("Free (2)"));
            // With only suffixes handled, bare trailing digits no longer count as a number, so
            // "Item7" gets " (2)".
            manager.OnlyHandleSuffixes = true;
            Assert.Equal("Item7 (2)", manager.Uniqueify("Item7"));
        }

        /// <summary>
        /// Both sides of the handshake must be given this same table.
        /// </summary>
        private static readonly int[,] aaiPrimes = { { 3, 5, 7, 11 }, { 13, 17, 19, 23 }, { 29, 31, 37, 41 } };

        [Fact]
        public void UnlockModulesThatShareThePrimesCompleteTheHandshake()
        {
            UnlockModule client = new UnlockModule();
            UnlockModule server = new UnlockModule();
            client.SetPrimes(aaiPrimes);
            server.SetPrimes(aaiPrimes);

            // The key is passed by reference. Each Generate call fills it, starting from null, and
            // the result is handed to the other side's Verify. The order is client A, then server
            // A, then client B.
            int[] aiKey = null;
            client.GenerateClientUnlockAKey(ref aiKey);
            Assert.True(server.VerifyClientUnlockAKey(aiKey));
            server.GenerateServerUnlockAKey(ref aiKey);
            Assert.True(client.VerifyServerUnlockAKey(aiKey));
            client.GenerateClientUnlockBKey(ref aiKey);
            Assert.True(server.VerifyClientUnlockBKey(aiKey));
        }

        [Fact]
        public void UnlockModuleRefusesATamperedKeyOrOtherPrimes()
        {
            UnlockModule client = new UnlockModule();
            UnlockModule server = new UnlockModule();
            UnlockModule stranger = new UnlockModule();
            client.SetPrimes(aaiPrimes);
            server.SetPrimes(aaiPrimes);
            // This table differs from the shared one only in its first entry, which is enough for
            // verification to fail.
            stranger.SetPrimes(new[,] { { 2, 3, 5, 7 }, { 13, 17, 19, 23 }, { 29, 31, 37, 41 } });

            int[] aiKey = null;
            client.GenerateClientUnlockAKey(ref aiKey);
            // The stranger gets a copy, so the array checked by the server below is not shared
            // with its check.
            Assert.False(stranger.VerifyClientUnlockAKey((int[])aiKey.Clone()));
            // Changing one element makes the check fail. Restoring it makes the same server accept
            // the key, so a failed check does not block a later one.
            aiKey[4]++;
            Assert.False(server.VerifyClientUnlockAKey(aiKey));
            aiKey[4]--;
            Assert.True(server.VerifyClientUnlockAKey(aiKey));
            server.GenerateServerUnlockAKey(ref aiKey);
            aiKey[7]++;
            Assert.False(client.VerifyServerUnlockAKey(aiKey));
        }

        [Fact]
        public void CompareVersionsComparesDottedNumbers()
        {
            // Missing parts count as zero, so "1.2" equals "1.2.0". Parts compare as numbers, so
            // 10 beats 9. The leftmost differing part decides, so "2" beats "1.99.99".
            Assert.Equal(0, WebUpdateCheck.CompareVersions("1.2", "1.2.0"));
            Assert.True(WebUpdateCheck.CompareVersions("1.10", "1.9") > 0);
            Assert.True(WebUpdateCheck.CompareVersions("1.2", "1.2.1") < 0);
            Assert.True(WebUpdateCheck.CompareVersions("2", "1.99.99") > 0);
        }
    }
}
