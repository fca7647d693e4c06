/*
 * Typed settings carry a current Value alongside a fixed default and, for numbers, a min/max
 * range. Attributes declare those defaults on a property and can be read back by reflection. Only
 * Value is written by XmlSerializer; Defaults, Default, Min, Max and IsValid are marked XmlIgnore,
 * so after a load they hold only what a constructor set. The implicit conversions let a setting be
 * used directly wherever its plain value is expected.
 */
using System;
using System.Xml.Serialization;

namespace BRASATEC.Application
{
	public class Setting<T>
	{
		/// <summary>
		/// The current user value starts equal to the default, and nothing here clamps it to
		/// Min..Max, so check IsValid where the range matters.
		/// </summary>
		public T Value { get; set; }
		[XmlIgnore]
		public SettingDefaults<T> Defaults { get; private set; }
		[XmlIgnore]
		public T Default
		{
			get
			{
				return Defaults.Value;
			}
		}
		[XmlIgnore]
		public T Min
		{
			get
			{
				return Defaults.Min;
			}
		}
		[XmlIgnore]
		public T Max
		{
			get
			{
				return Defaults.Max;
			}
		}
		[XmlIgnore]
		public bool IsValid
		{
			get
			{
				// dynamic moves the comparisons to run time through Microsoft.CSharp, because a
				// generic T cannot be constrained to have >=; for a T without these operators the
				// check throws RuntimeBinderException. Bounds are inclusive: Value 10 with Min 0
				// and Max 10 is valid, 11 is not.
				dynamic value = Value;
				dynamic min = Min;
				dynamic max = Max;
				return value >= min && value <= max;
			}
		}


		internal Setting() { }

		public Setting(T defaultvalue, T min, T max)
		{
			Value = defaultvalue;
			Defaults = new SettingDefaults<T>(defaultvalue, min, max);
		}

		/// <summary>
		/// Lets a setting stand in for its value, as in int n = setting; converting a null setting
		/// throws NullReferenceException.
		/// </summary>
		public static implicit operator T(Setting<T> s)
		{
			return s.Value;
		}

	}

	public class IntegerSetting : Setting<int>
	{
		internal IntegerSetting() { }
		public IntegerSetting(int defaultvalue, int min, int max) : base(defaultvalue, min, max) { }
	}

	public class DoubleSetting : Setting<double>
	{
		internal DoubleSetting() { }
		public DoubleSetting(double defaultvalue, double min, double max) : base(defaultvalue, min, max) { }
	}

	public class BooleanSetting
	{
		public bool Value { get; set; }
		[XmlIgnore]
		public bool Default { get; private set; }

		internal BooleanSetting() { }

		public BooleanSetting(bool bDefault)
		{
			Value = bDefault;
			Default = bDefault;
		}

		public static implicit operator bool(BooleanSetting b)
		{
			return b.Value;
		}
	}

	public class IntegerSettingAttribute : Attribute
	{
		public IntegerSettingAttribute(int defaultvalue, int min, int max)
		{
			Default = defaultvalue;
			Min = min;
			Max = max;
		}

		public int Default { get; private set; }
		public int Min { get; private set; }
		public int Max { get; private set; }

		/// <summary>
		/// property must name a public property of T, otherwise GetProperty returns null and the
		/// call throws. Attributes are read without inheritance and only the first match is used.
		/// When none is present the outputs stay 0 and the result is false, so check the return
		/// value before trusting the numbers.
		/// </summary>
		public static bool GetSettings<T>(string property, out int defaultvalue, out int min, out int max)
		{
			defaultvalue = 0;
			min = 0;
			max = 0;

			var attributes = typeof(T).GetProperty(property).GetCustomAttributes(typeof(IntegerSettingAttribute), false);

			if (attributes != null && attributes.Length > 0)
			{
				var attrib = attributes[0] as IntegerSettingAttribute;
				defaultvalue = attrib.Default;
				min = attrib.Min;
				max = attrib.Max;
				return true;
			}

			return false;
		}
	}

	public class DoubleSettingAttribute : Attribute
	{
		public DoubleSettingAttribute(double defaultvalue, double min, double max)
		{
			Default = defaultvalue;
			Min = min;
			Max = max;
		}

		public double Default { get; private set; }
		public double Min { get; private set; }
		public double Max { get; private set; }

		/// <summary>
		/// Works like the integer lookup, but with doubles: the outputs are 0.0 and the result is
		/// false when the property has no DoubleSettingAttribute.
		/// </summary>
		public static bool GetSettings<T>(string property, out double defaultvalue, out double min, out double max)
		{
			defaultvalue = 0.0;
			min = 0.0;
			max = 0.0;

			var attributes = typeof(T).GetProperty(property).GetCustomAttributes(typeof(DoubleSettingAttribute), false);

			if (attributes != null && attributes.Length > 0)
			{
				var attrib = attributes[0] as DoubleSettingAttribute;
				defaultvalue = attrib.Default;
				min = attrib.Min;
				max = attrib.Max;
				return true;
			}

			return false;
		}
	}

	public class BooleanSettingAttribute : Attribute
	{
		public BooleanSettingAttribute(bool defaultvalue)
		{
			Default = defaultvalue;
		}

		public bool Default { get; private set; }

		/// <summary>
		/// Returns false with defaultvalue false when the property has no BooleanSettingAttribute,
		/// so a false output alone does not show that an attribute was found.
		/// </summary>
		public static bool GetSettings<T>(string property, out bool defaultvalue)
		{
			defaultvalue = false;

			var attributes = typeof(T).GetProperty(property).GetCustomAttributes(typeof(BooleanSettingAttribute), false);

			if (attributes != null && attributes.Length > 0)
			{
				var attrib = attributes[0] as BooleanSettingAttribute;
				defaultvalue = attrib.Default;
				return true;
			}

			return false;
		}
	}
}
