using System;
using System.Drawing;
using BRASATEC.Application;

namespace BRASATEC.Example
{
    /// <summary>
    /// The example host program: it starts the application runner.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the application.
        /// </summary>
        [STAThread]
        public static void Main(string[] astrArgs)
        {
            AldeTix<ExampleInfo, ExampleLicense, ExampleLicenseManager, IApplicationSettings, ExampleSettings, MainForm>.RunApplication(astrArgs);
        }
    }

    /// <summary>
    /// Information about the example application.
    /// </summary>
    public class ExampleInfo : IApplicationInfo
    {
        /// <summary>
        /// Gets the application ID.
        /// </summary>
        public string AppID { get { return "Example"; } }

        /// <summary>
        /// Gets the full name.
        /// </summary>
        public string Name { get { return "BRASATEC Example Application"; } }

        /// <summary>
        /// Gets the short name.
        /// </summary>
        public string ShortName { get { return "Example"; } }

        /// <summary>
        /// Gets the help file.
        /// </summary>
        public string HelpFile { get { return "Example.chm"; } }

        /// <summary>
        /// Gets the manual file.
        /// </summary>
        public string ManualFile { get { return "Example.pdf"; } }

        /// <summary>
        /// Gets the splash background: a plain panel drawn in code.
        /// </summary>
        public Image SplashBackground
        {
            get
            {
                Bitmap bmp = new Bitmap(400, 200);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.SteelBlue);
                }
                return bmp;
            }
        }

        /// <summary>
        /// Gets the two splash texts.
        /// </summary>
        public SplashInfoItem[] SplashInfo
        {
            get
            {
                return new[]
                {
                    new SplashInfoItem { Text = Name, Font = new Font(FontFamily.GenericSansSerif, 16), ForeColor = Color.White, Location = new Point(20, 60) },
                    new SplashInfoItem { Text = "Version " + typeof(ExampleInfo).Assembly.GetName().Version, Font = new Font(FontFamily.GenericSansSerif, 10), ForeColor = Color.White, Location = new Point(20, 110) }
                };
            }
        }
    }
}
