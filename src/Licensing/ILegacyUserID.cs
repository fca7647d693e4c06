/*
 * Contract for a legacy user identity made of two text lines and a serial, with license type and
 * size, that can be checked, set or imported from a file.
 */
namespace BRASATEC.Application.Licensing
{
    public interface ILegacyUserID
    {
        string Line1 { get; }
        string Line2 { get; }
        string Serial { get; }

        LicenseTypes LicenseType { get; }
        int LicenseSize { get; }

        bool CheckUserIdInfo(string strLine1, string strLine2, string strSerial);
        bool SetUserIdInfo(string strLine1, string strLine2, string strSerial);
        bool ImportFromFile(string strFile);
    }
}
