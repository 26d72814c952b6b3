using System;
using System.ComponentModel;
using System.Diagnostics;

namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// Opens a file or URL with the program the system associates with it. The result follows
    /// the shell's convention: above SHELL_EXECUTE_ERROR_CODE_LIMIT is success, SE_ERR_NOASSOC
    /// means no program is associated, any other value up to the limit is another failure.
    /// </summary>
    public static class UriHandlerUtils
    {
        public const long SHELL_EXECUTE_ERROR_CODE_LIMIT = 32;
        public const long SE_ERR_NOASSOC = 31;
        private const long SE_ERR_FNF = 2;

        public static long OpenDefaultHanlder(string pathOrUrl)
        {
            try
            {
                using (Process.Start(new ProcessStartInfo(pathOrUrl) { UseShellExecute = true }))
                {
                }
                return SHELL_EXECUTE_ERROR_CODE_LIMIT + 1;
            }
            catch (Win32Exception e)
            {
                Log.Exception("OpenDefaultHanlder", e, " " + pathOrUrl);
                return SE_ERR_NOASSOC;
            }
            catch (Exception e)
            {
                Log.Exception("OpenDefaultHanlder", e, " " + pathOrUrl);
                return SE_ERR_FNF;
            }
        }
    }
}
