/*
 * Declares license levels and a contract exposing holder, serial, type, registration state, a
 * refresh call and integer limits looked up by name.
 */
namespace BRASATEC.Application.Licensing
{
    public enum LicenseTypes { NotLicensed, Academic, AcademicResearch, Full };

    public interface ILicense
    {
        string User { get; }
        string Serial { get; }
        LicenseTypes LicenseType { get; }
        string AdditionalInfo { get; }
        bool IsRegistered { get; }
        void RefreshLicenseInfo();
        int GetLimit(string strLimit);
    }
}
