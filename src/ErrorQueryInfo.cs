namespace BRASATEC.Application
{
	/// <summary>
	/// One result of an error query: its type and the text to display.
	/// </summary>
	public class ErrorQueryInfo : IErrorQueryInfo
	{
		/// <summary>
		/// Gets the type of the result.
		/// </summary>
		public ErrorQueryType Type { get; private set; }

		/// <summary>
		/// Gets the text of the result.
		/// </summary>
		public string Text { get; private set; }

		/// <summary>
		/// Creates a result of the given type and text.
		/// </summary>
		public ErrorQueryInfo( ErrorQueryType enumType, string strText )
		{
			Type = enumType;
			Text = strText;
		}
	}
}
