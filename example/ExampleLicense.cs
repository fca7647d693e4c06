/*
 * Stand-in for the vendor's licence service, which is not part of this repository: it always
 * refuses. No licence can be registered here, so the application runs in demonstration mode.
 */
using System.Windows.Forms;
using BRASATEC.Application.Licensing;

namespace BRASATEC.Example
{
    /// <summary>
    /// The licence: never registered.
    /// </summary>
    public class ExampleLicense : ILicense
    {
        /// <summary>
        /// Gets the licensed user: none.
        /// </summary>
        public string User { get { return string.Empty; } }

        /// <summary>
        /// Gets the serial number: none.
        /// </summary>
        public string Serial { get { return string.Empty; } }

        /// <summary>
        /// Gets the licence type: always NotLicensed.
        /// </summary>
        public LicenseTypes LicenseType { get { return LicenseTypes.NotLicensed; } }

        /// <summary>
        /// Gets further licence information.
        /// </summary>
        public string AdditionalInfo { get { return "No licence service is available."; } }

        /// <summary>
        /// Gets whether the licence is registered: never.
        /// </summary>
        public bool IsRegistered { get { return false; } }

        /// <summary>
        /// Reads the licence again; there is nothing to read.
        /// </summary>
        public void RefreshLicenseInfo()
        {
        }

        /// <summary>
        /// Gets a licensed limit: none is granted.
        /// </summary>
        public int GetLimit(string strLimit)
        {
            return 0;
        }
    }

    /// <summary>
    /// The licence manager: it says that no licence can be registered.
    /// </summary>
    public class ExampleLicenseManager : ILicenseManager
    {
        /// <summary>
        /// Displays the licence manager.
        /// </summary>
        public override void DisplayManager()
        {
            MessageBox.Show("No licence can be registered here: the vendor's licence service is not available.", "Licence Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
