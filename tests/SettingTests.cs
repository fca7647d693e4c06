/*
 * Covers the typed setting wrappers. Each holds a value together with a default and inclusive
 * minimum and maximum bounds. It converts implicitly to its plain type and serializes only its
 * value. The matching attributes are read back by property name through GetSettings, which returns
 * false when the property lacks that particular attribute type. The tests also cover conversions
 * between the interaction enums and the Windows Forms message box and dialog types. These
 * conversions must round-trip every defined value and reject undefined ones.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

namespace BRASATEC.Application.Tests
{
    public class SettingTests
    {
        /// <summary>
        /// Properties with setting attributes give GetSettings something to find by name. Plain has
        /// no setting attribute at all.
        /// </summary>
        public class SampleSettings
        {
            [IntegerSetting(4, 1, 8)]
            public IntegerSetting Threads { get; set; }

            [DoubleSetting(0.5, 0.0, 1.0)]
            public DoubleSetting Ratio { get; set; }

            [BooleanSetting(true)]
            public BooleanSetting AutoSave { get; set; }

            public int Plain { get; set; }
        }

        [Fact]
        public void SettingsHoldValueDefaultsAndConvertAndSerializeTheirValue()
        {
            IntegerSetting setting = new IntegerSetting(5, 0, 10);
            setting.Value = 7;
            // The implicit conversion yields Value (7), not Default (5).
            int iValue = setting;
            Assert.Equal(7, iValue);
            Assert.Equal(5, setting.Default);
            Assert.Equal(0, setting.Min);
            Assert.Equal(10, setting.Max);
            Assert.True(setting.IsValid);

            double dValue = new DoubleSetting(0.25, 0.0, 1.0);
            bool bValue = new BooleanSetting(true);
            Assert.Equal(0.25, dValue);
            Assert.True(bValue);

            XmlSerializer serializer = new XmlSerializer(typeof(IntegerSetting));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, setting);
            // Only Value is written to the XML and Default is not. Deserializing therefore
            // restores 7 as the value.
            Assert.Contains("<Value>7</Value>", writer.ToString());
            Assert.DoesNotContain("Default", writer.ToString());
            Assert.Equal(7, ((IntegerSetting)serializer.Deserialize(new StringReader(writer.ToString()))).Value);

            int iDefault, iMin, iMax;
            double dDefault, dMin, dMax;
            bool bDefault;
            // The out values follow the attribute's argument order, default then min then max, so
            // IntegerSetting(4, 1, 8) gives 4, 1 and 8.
            Assert.True(IntegerSettingAttribute.GetSettings<SampleSettings>("Threads", out iDefault, out iMin, out iMax));
            Assert.Equal(new[] { 4, 1, 8 }, new[] { iDefault, iMin, iMax });
            Assert.True(DoubleSettingAttribute.GetSettings<SampleSettings>("Ratio", out dDefault, out dMin, out dMax));
            Assert.Equal(new[] { 0.5, 0.0, 1.0 }, new[] { dDefault, dMin, dMax });
            Assert.True(BooleanSettingAttribute.GetSettings<SampleSettings>("AutoSave", out bDefault));
            Assert.True(bDefault);
        }

        [Fact]
        public void SettingAttributesAreAbsentFromAPlainProperty()
        {
            int iDefault, iMin, iMax;
            double dDefault, dMin, dMax;
            bool bDefault;
            Assert.False(IntegerSettingAttribute.GetSettings<SampleSettings>("Plain", out iDefault, out iMin, out iMax));
            // Threads carries an integer setting attribute, so asking it for a double setting
            // attribute returns false. The attribute type must match, not just the property name.
            Assert.False(DoubleSettingAttribute.GetSettings<SampleSettings>("Threads", out dDefault, out dMin, out dMax));
            Assert.False(BooleanSettingAttribute.GetSettings<SampleSettings>("Plain", out bDefault));
        }

        [Fact]
        public void SettingBoundsAreInclusive()
        {
            IntegerSetting setting = new IntegerSetting(5, 0, 10);
            // Both ends count as valid: 0 and 10 pass, while -1 and 11 fail. The same holds for
            // doubles, where 1.0 passes and 1.0001 fails.
            setting.Value = 0;
            Assert.True(setting.IsValid);
            setting.Value = 10;
            Assert.True(setting.IsValid);
            setting.Value = 11;
            Assert.False(setting.IsValid);
            setting.Value = -1;
            Assert.False(setting.IsValid);

            DoubleSetting ratio = new DoubleSetting(0.5, 0.0, 1.0);
            ratio.Value = 1.0;
            Assert.True(ratio.IsValid);
            ratio.Value = 1.0001;
            Assert.False(ratio.IsValid);
        }

        [Fact]
        public void ConversionsRoundTripEveryKnownValue()
        {
            // Every defined value must map across and back unchanged, for buttons, images and
            // results alike.
            foreach (MessageBoxButtons buttons in Enum.GetValues(typeof(MessageBoxButtons)))
                Assert.Equal(buttons, buttons.ToInteractionOption().ToMessageBoxButtons());
            foreach (UserInteractionImage image in Enum.GetValues(typeof(UserInteractionImage)))
                Assert.Equal(image, image.ToMessageBoxIcon().ToInteractionImage());
            foreach (UserInteractionResult result in Enum.GetValues(typeof(UserInteractionResult)))
                Assert.Equal(result, result.ToDialogResult().ToInteractionResult());
            // In MessageBoxIcon, Warning shares its value with Exclamation and Information shares
            // its value with Asterisk. These checks therefore pin the mapping for those names too.
            Assert.Equal(UserInteractionImage.Warning, MessageBoxIcon.Warning.ToInteractionImage());
            Assert.Equal(UserInteractionImage.Information, MessageBoxIcon.Information.ToInteractionImage());
        }

        [Fact]
        public void ConversionsAndRequestsRefuseWhatTheyCannotShow()
        {
            // Undefined values such as 99, and DialogResult.None, must throw. Assert.Throws
            // matches the exact type, so the thrown object must be a plain Exception rather than a
            // subclass.
            Assert.Throws<Exception>(() => ((MessageBoxButtons)99).ToInteractionOption());
            Assert.Throws<Exception>(() => ((UserInteractionOptions)99).ToMessageBoxButtons());
            Assert.Throws<Exception>(() => ((MessageBoxIcon)99).ToInteractionImage());
            Assert.Throws<Exception>(() => ((UserInteractionImage)99).ToMessageBoxIcon());
            Assert.Throws<Exception>(() => DialogResult.None.ToInteractionResult());
            Assert.Throws<Exception>(() => ((UserInteractionResult)99).ToDialogResult());

            // Both Request overloads of SimpleInterfaceRequest throw NotImplementedException.
            SimpleInterfaceRequest request = new SimpleInterfaceRequest();
            Assert.Throws<NotImplementedException>(() => request.Request("Type", new object(), UserInteractionOptions.OK, UserInteractionImage.None));
            Assert.Throws<NotImplementedException>(() => request.Request("Text", "Caption", null, "A", "B"));
        }
    }
}
