using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Xml.Serialization;

namespace BRASATEC.Application
{
	/// <summary>
	/// Client of the vendor's update server.  The server's address is the appSettings key
	/// UpdateServer of the host program's config file, else the vendor's website.
	/// </summary>
	public static class WebUpdateCheck
	{
		/// <summary>
		/// One release of an application.
		/// </summary>
		public class ReleaseInfo
		{
			/// <summary>
			/// The release's version, as dotted numbers.
			/// </summary>
			public string Version { get; set; }
		}

		/// <summary>
		/// The server's answer to an update check.
		/// </summary>
		public class UpdateInfo
		{
			/// <summary>
			/// The newest release of the application.
			/// </summary>
			public ReleaseInfo Latest { get; set; }

			/// <summary>
			/// The newest release that updates the asking version.
			/// </summary>
			public ReleaseInfo Update { get; set; }
		}

		/// <summary>
		/// Gets the address of the update server, ending in a slash.
		/// </summary>
		private static string Server
		{
			get
			{
				string strServer = ConfigurationManager.AppSettings["UpdateServer"];
				if (String.IsNullOrEmpty(strServer))
					strServer = "http://www.northbeamlabs.example/";
				return strServer.EndsWith("/") ? strServer : strServer + "/";
			}
		}

		/// <summary>
		/// Asks the update server for the releases of an application.
		/// </summary>
		/// <returns>The server's answer, or null when it could not be had.</returns>
		public static UpdateInfo CheckForUpdate(string strAppID, string strCurrentVersion)
		{
			try
			{
				using (WebClient oClient = new WebClient())
				{
					string strReply = oClient.DownloadString(Server + "update?app=" + Uri.EscapeDataString(strAppID)
						+ "&version=" + Uri.EscapeDataString(strCurrentVersion));
					return (UpdateInfo)new XmlSerializer(typeof(UpdateInfo)).Deserialize(new StringReader(strReply));
				}
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Compares two dotted version numbers part by part, a missing part counting as 0.
		/// </summary>
		/// <returns>Below zero when a is older than b, zero when equal, above zero when newer.</returns>
		public static int CompareVersions(string a, string b)
		{
			string[] astrA = a.Split('.');
			string[] astrB = b.Split('.');
			for (int i = 0; i < Math.Max(astrA.Length, astrB.Length); i++)
			{
				int iA = i < astrA.Length ? int.Parse(astrA[i]) : 0;
				int iB = i < astrB.Length ? int.Parse(astrB[i]) : 0;
				if (iA != iB)
					return iA.CompareTo(iB);
			}
			return 0;
		}

		/// <summary>
		/// Gets the address of the version history page of an application.
		/// </summary>
		public static string GetHistoryLink(string strAppID, string strVersion)
		{
			return Server + "history?app=" + Uri.EscapeDataString(strAppID) + "&version=" + Uri.EscapeDataString(strVersion);
		}
	}
}
