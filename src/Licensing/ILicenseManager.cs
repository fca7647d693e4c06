/*
 * Declares an abstract base whose subclasses implement displaying the license manager.
 */
namespace BRASATEC.Application.Licensing
{
    public abstract class ILicenseManager
    {
        public abstract void DisplayManager();

    }
}
