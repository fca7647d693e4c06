namespace BRASATEC.Application
{
	/// <summary>
	/// Helpers for file names.
	/// </summary>
	public static class FileHelpers
	{
		/// <summary>
		/// The characters that a Windows file name cannot hold.
		/// </summary>
		private static readonly char[] achInvalid = { '<', '>', ':', '"', '/', '\\', '|', '?', '*' };

		/// <summary>
		/// Returns the name with each character that a Windows file name cannot hold replaced by '_'.
		/// </summary>
		public static string MakeFileNameCompatible( string strName )
		{
			char[] achName = strName.ToCharArray();
			for ( int i = 0; i < achName.Length; i++ )
			{
				if ( achName[i] < ' ' || System.Array.IndexOf( achInvalid, achName[i] ) >= 0 )
					achName[i] = '_';
			}
			return new string( achName );
		}
	}
}
