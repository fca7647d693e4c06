/*
 * Shows debug messages: NotImplemented names its caller in a message box with a stack trace, and
 * the Assert overloads pass text to Debug.Fail in DEBUG builds only.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace BRASATEC.Application
{
    public static class Diagnostics
    {
        /// <summary>
        /// Set while the box is open, so a re-entrant call shows nothing.
        /// </summary>
        private static bool bInUse;
        ///
        ///<summary> Produces a MessasageBox with debug info that the method called is not implemented if the class is not already in use. </summary>
        ///
        public static void NotImplemented()
        {
            if (!bInUse)
            {
                bInUse = true;
                // Skips one frame so the report names the method that called NotImplemented.
                StackFrame sfCallingFrame = new StackFrame(1, true);
                StackTrace stTrace = new StackTrace(sfCallingFrame);
                string strDetails = string.Format("The following method is not implemented:\n{0}\n\nAdditional Info:\n{1}", sfCallingFrame.GetMethod().Name, stTrace.ToString());
                MessageBox.Show(strDetails, "Function not implemented", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                bInUse = false;
            }
        }

        [Conditional("DEBUG")]
        public static void Assert(string strSource, string strMessage)
        {
            Debug.Fail(strSource + ": " + strMessage);
        }

        [Conditional("DEBUG")]
        public static void Assert(bool bError, string strSource, string strMessage)
        {
            // Fails only when bError is true; outside DEBUG builds, calls and their arguments are
            // removed.
            if (bError)
                Assert(strSource, strMessage);
        }
    }
}
