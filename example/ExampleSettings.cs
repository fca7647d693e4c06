using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using BRASATEC.Application;

namespace BRASATEC.Example
{
    /// <summary>
    /// The example's settings, kept as an XML file in the user's application data folder.
    /// </summary>
    public class ExampleSettings : IApplicationSettings
    {
        /// <summary>
        /// Gets the settings file.
        /// </summary>
        public static string SettingsFile
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BRASATEC Example", "Settings.xml");
            }
        }

        /// <summary>
        /// Gets or sets the current culture.
        /// </summary>
        [XmlIgnore]
        public CultureInfo CurrentCulture { get; set; }

        /// <summary>
        /// Gets or sets the name of the current culture, as the file holds it.
        /// </summary>
        public string CultureName
        {
            get { return CurrentCulture.Name; }
            set { CurrentCulture = new CultureInfo(value); }
        }

        /// <summary>
        /// Gets or sets the update check option.
        /// </summary>
        public WebUpdateCheckOptions UpdateCheckOption { get; set; }

        /// <summary>
        /// Creates the settings with their defaults.
        /// </summary>
        public ExampleSettings()
        {
            CurrentCulture = CultureInfo.CurrentCulture;
            UpdateCheckOption = WebUpdateCheckOptions.Latest;
        }

        /// <summary>
        /// Loads the settings file; true while there is none yet.
        /// </summary>
        public bool Load()
        {
            try
            {
                if (File.Exists(SettingsFile))
                {
                    using (FileStream oStream = File.OpenRead(SettingsFile))
                    {
                        ExampleSettings oLoaded = (ExampleSettings)new XmlSerializer(typeof(ExampleSettings)).Deserialize(oStream);
                        CurrentCulture = oLoaded.CurrentCulture;
                        UpdateCheckOption = oLoaded.UpdateCheckOption;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Saves the settings file.
        /// </summary>
        public bool Save()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
                using (FileStream oStream = File.Create(SettingsFile))
                {
                    new XmlSerializer(typeof(ExampleSettings)).Serialize(oStream, this);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the value of the named setting.
        /// </summary>
        public object GetSetting(string strSettingName)
        {
            return GetType().GetProperty(strSettingName).GetValue(this, null);
        }
    }
}
