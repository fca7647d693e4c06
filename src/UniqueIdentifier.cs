/*
 * Returns the base name of a newly created temporary file as an identifier, and deletes that file
 * at once.
 */
using System.IO;

namespace BRASATEC.Application
{
    public static class UniqueIdentifier
    {
        public static string Generate()
        {
            string strFile = Path.GetTempFileName();

            try
            {
                // A failure to delete is swallowed, and the name is returned anyway.
                File.Delete(strFile);
            }
            catch { }

            return Path.GetFileNameWithoutExtension(strFile);
        }
    }
}
