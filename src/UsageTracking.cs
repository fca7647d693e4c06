/*
 * Appends usage events as comma-separated lines to a per-user file under the roaming application
 * data folder, but only while tracking is switched on, which it is not by default. The static
 * constructor fixes the file path and subscribes to process exit. The exit handler calls
 * ReportAndRemove, and so does AddData once the file grows past MaximumSize bytes. Switching
 * tracking off deletes the file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Management;

namespace BRASATEC.Application
{
	/// <summary> Tracking of product usage </summary>
	public static class UsageTracking
	{
		/// <summary> File size limit; can be fuzzied </summary>
		private const long MaximumSize = 4096;  //4K

		/// <summary> Our special folder </summary>
		private const string VendorBaseFolder = "Example Analytics Co";

		/// <summary> File to export to </summary>
		private const string TrackingFileBaseName = "TrackingData.txt";

		static UsageTracking()
		{
			// Hook events
			AppDomain.CurrentDomain.ProcessExit += ProcessEnding;

			// Fill out filename
			TrackingFilePath = Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), VendorBaseFolder, TrackingFileBaseName);
		}

		/// <summary> Handler for when the process is shutting down </summary>
		private static void ProcessEnding(object sender, EventArgs e)
		{
			if (EnableTrackingData)
			{
				ReportAndRemove();
			}
		}

		/// <summary> Tracking file path </summary>
		public static string TrackingFilePath { get; private set; }

		/// <summary> Local switch for tracking data collection </summary>
		private static bool enabletrackingdata = false;
		/// <summary> Local switch for tracking data collection </summary>
		public static bool EnableTrackingData
		{
			get { return enabletrackingdata; }
			set
			{
				enabletrackingdata = value;
				// Errors while deleting are ignored, so turning tracking off never throws.
				if (!enabletrackingdata && File.Exists(TrackingFilePath))
				{
					// Get rid of the file
					try
					{
						File.Delete(TrackingFilePath);
					}
					catch { }
				}
			}
		}

		/// <summary>
		/// Adds a data point to file.  Internally thread safe.
		/// </summary>
		/// <param name="product">Product (e.g., "DDE")</param>
		/// <param name="id">Unique identifier</param>
		/// <param name="message">Description of operation (e.g., "Open")</param>
		public static void AddData(string product, string id, string message)
		{
			if (EnableTrackingData)
			{
				// Append information and test file size
				try
				{
					// Each line holds the UTC time in the invariant "u" format, then product, id
					// and message. AppendAllText creates a missing file but not its folder, so the
					// folder is made first.
					Directory.CreateDirectory(Path.GetDirectoryName(TrackingFilePath));
					File.AppendAllText(TrackingFilePath,
						String.Format("{0},{1},{2},{3}\n",
							DateTime.UtcNow.ToString("u", CultureInfo.InvariantCulture),
							product,
							id,
							message));

					var fi = new FileInfo(TrackingFilePath);
					// The size is checked after the append, so the file can exceed 4096 bytes by
					// one line before ReportAndRemove runs.
					if (fi.Length > MaximumSize)
					{
						ReportAndRemove();
					}
				}
				catch
				{
					// Try deleting
					try
					{
						// Any failure discards the whole file rather than keeping a partial one,
						// and a failure to delete it is ignored too.
						File.Delete(TrackingFilePath);
					}
					catch { }
				}
			}
		}

		/// <summary> Reports the collected lines through the trace, then deletes the file </summary>
		private static void ReportAndRemove()
		{
			if (File.Exists(TrackingFilePath))
			{
				foreach (string strLine in File.ReadAllLines(TrackingFilePath))
				{
					Trace.WriteLine("Usage: {0}", strLine);
				}
				File.Delete(TrackingFilePath);
			}
		}
	}
}
