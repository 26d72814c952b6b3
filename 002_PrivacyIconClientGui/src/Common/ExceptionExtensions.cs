/*
 * Lets any exception be asked isRetryException; DataInfo.isRetryException decides.
 */
using System;

namespace PrivacyIconClientGui.Common
{
    public static class ExceptionExtensions
    {
        public static bool isRetryException(this Exception ex)
        {
            return DataInfo.isRetryException(ex);
        }
    }
}
