namespace BRASATEC.Application
{
	/// <summary>
	/// The fixed default value and range of a setting.
	/// </summary>
	public class SettingDefaults<T>
	{
		/// <summary>
		/// Gets the default value.
		/// </summary>
		public T Value { get; private set; }

		/// <summary>
		/// Gets the lowest valid value.
		/// </summary>
		public T Min { get; private set; }

		/// <summary>
		/// Gets the highest valid value.
		/// </summary>
		public T Max { get; private set; }

		/// <summary>
		/// Creates the defaults from a value and its inclusive range.
		/// </summary>
		public SettingDefaults(T defaultvalue, T min, T max)
		{
			Value = defaultvalue;
			Min = min;
			Max = max;
		}
	}
}
