/*
 * Opens a URL with the program registered for the HTTP open command and logs any failure instead
 * of throwing.
 */
using System;
using System.Diagnostics;
using PrivacyIconClientGui.DAL;
using PrivacyIconClientGui.Common;

namespace PrivacyIconClientGui
{
    class WebBrowserUtils
    {
        public static void OpenDefaultBrowser(String URL)
        {
            try 
            {
                string strOut = RegistryManger.GetRegistryValue("", Definitions.RegistryType.ClassesRoot, "HTTP\\shell\\open\\command");
                char[] delimiters = { '\"' };
                // Splitting on quotes puts the first quoted part at index 1, so "browser.exe" "%1"
                // yields the executable. An unquoted value leaves one element, and the index then
                // throws and is logged.
                string[] sTemp = strOut.Split(delimiters);

                Process.Start(sTemp[1], URL);
            }
            catch ( Exception e ) 
            {
                Log.Exception("OpenBrowser", e);
            }
        }
    }
}
