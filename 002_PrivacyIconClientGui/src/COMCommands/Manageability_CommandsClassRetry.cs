/*
 * Wraps each manageability query of the base class in up to three attempts. A failure that
 * DataInfo.isRetryException accepts is logged, followed by a 100 ms pause and another try. Any
 * other exception propagates at once, and after the third retryable failure the last exception
 * caught is thrown. GetFeaturesState is switched off entirely. GetCPUBrand first checks, once per
 * instance, whether the COM interface offers that method, and returns 0 without calling it when it
 * does not.
 */
using AMT_COM_InterfaceLib;
using PrivacyIconClientGui.Common;
using System;

namespace PrivacyIconClientGui.COMCommands
{
    /// <summary>
    /// Inherits the base COM command class; because the overrides only add retrying and logging, a
    /// successful call yields exactly what base returns.
    /// </summary>
    class Manageability_CommandsClassRetry : Manageability_CommandsClass
    {
        /// <summary>
        /// Starts as Unknown, the default enum value, and caches the presence check so the
        /// interface is probed only once per instance.
        /// </summary>
        ComUtils.InterfaceMethodStatus _getCpuBrandStatus;

        public override void GetCustomerType(out CUSTOMER_TYPE pType)
        {
            // Holds the most recent retryable failure. Trace: attempts 1 and 2 throw retryable
            // errors and attempt 3 succeeds, giving two error logs, 200 ms of sleeps and a normal
            // return; if attempt 3 also fails, the loop ends after a third 100 ms sleep and that
            // third exception is thrown.
            Exception throwEx = new Exception();
            for (uint i = 1; i <= 3; i++)
            {
                try
                {
                    base.GetCustomerType(out pType);
                    return;
                }
                catch (Exception ex)
                {
                    Log.Error("Trial #" + i + " failed.");
                    // Errors the helper does not classify as retryable are rethrown with throw;,
                    // which keeps their original stack trace, with no further attempts or delay.
                    if (!DataInfo.isRetryException(ex))
                    {
                        throw;
                    }
                    throwEx = ex;
                    // The pause also runs after the final attempt, so three retryable failures
                    // cost about 300 ms before the exception surfaces.
                    System.Threading.Thread.Sleep(100);
                }
            }
            // Reached only after three retryable failures; the other exits are the return on
            // success or the rethrow inside catch.
            throw throwEx;
        }
        public override void GetFeaturesState(out short[] ppStates)
        {
            // Throws on every call without calling base, so callers of this class never get
            // feature states as an array and have to query features one at a time through
            // GetTheFeatureState.
            throw new NotImplementedException("GetFeaturesState deprecated");
        }
        public override void GetFWInfo(out string pMEBxVersion, out uint pBiosBootState, out bool pCryptoFuseEnable, out bool pLocalFWupdateEnable)
        {
            Exception throwEx = new Exception();
            for (uint i = 1; i <= 3; i++)
            {
                try
                {
                    // All four out values come from a single base call, so a retry fetches the
                    // whole set again.
                    base.GetFWInfo(out pMEBxVersion, out pBiosBootState, out pCryptoFuseEnable, out pLocalFWupdateEnable);
                    return;
                }
                catch (Exception ex)
                {
                    Log.Error("Trial #" + i + " failed.");
                    if (!DataInfo.isRetryException(ex))
                    {
                        throw;
                    }
                    throwEx = ex;
                    System.Threading.Thread.Sleep(100);
                }
            }
            throw throwEx;
        }
        public override void GetMenageabiltyMode(out MENAGEABILTY_MODE pMode)
        {
            Exception throwEx = new Exception();
            for (uint i = 1; i <= 3; i++)
            {
                try
                {
                    base.GetMenageabiltyMode(out pMode);
                    return;
                }
                catch (Exception ex)
                {
                    Log.Error("Trial #" + i + " failed.");
                    if (!DataInfo.isRetryException(ex))
                    {
                        throw;
                    }
                    throwEx = ex;
                    System.Threading.Thread.Sleep(100);
                }
            }
            throw throwEx;
        }
        public override void GetPlatformType(out PLATFORM_TYPE pType)
        {
            Exception throwEx = new Exception("GetPlatformType: max retry count exceeded");
            for (uint i = 1; i <= 3; i++)
            {
                // Unlike the other retrying overrides, this one and GetCPUBrand also log the start
                // and end of each attempt at Info level.
                Log.Info("GetPlatformType Trial #" + i + " start");
                try
                {
                    base.GetPlatformType(out pType);
                    Log.Info("GetPlatformType Trial #" + i + " end");
                    return;
                }
                catch (Exception ex)
                {
                    Log.Error("GetPlatformType Trial #" + i + " failed.");
                    if (!DataInfo.isRetryException(ex))
                    {
                        throw;
                    }
                    throwEx = ex;
                    System.Threading.Thread.Sleep(100);
                }
            }
            throw throwEx;
        }
        public override void GetPMCVersion(out string pFwVer)
        {
            Exception throwEx = new Exception();
            for (uint i = 1; i <= 3; i++)
            {
                try
                {
                    base.GetPMCVersion(out pFwVer);
                    return;
                }
                catch (Exception ex)
                {
                    Log.Error("Trial #" + i + " failed.");
                    if (!DataInfo.isRetryException(ex))
                    {
                        throw;
                    }
                    throwEx = ex;
                    System.Threading.Thread.Sleep(100);
                }
            }
            throw throwEx;
        }
        public override void GetTheFeatureState(FEATURES feat, out FEATURE_STATE pState)
        {
            Exception throwEx = new Exception();
            for (uint i = 1; i <= 3; i++)
            {
                try
                {
                    // feat is passed unchanged to every attempt.
                    base.GetTheFeatureState(feat, out pState);
                    return;
                }
                catch (Exception ex)
                {
                    Log.Error("Trial #" + i + " failed.");
                    if (!DataInfo.isRetryException(ex))
                    {
                        throw;
                    }
                    throwEx = ex;
                    System.Threading.Thread.Sleep(100);
                }
            }
            throw throwEx;
        }
        public override void IsMeasuredBootState(out bool pState)
        {
            Exception throwEx = new Exception();
            for (uint i = 1; i <= 3; i++)
            {
                try
                {
                    base.IsMeasuredBootState(out pState);
                    return;
                }
                catch (Exception ex)
                {
                    Log.Error("Trial #" + i + " failed.");
                    if (!DataInfo.isRetryException(ex))
                    {
                        throw;
                    }
                    throwEx = ex;
                    System.Threading.Thread.Sleep(100);
                }
            }
            throw throwEx;
        }

        public override void GetCPUBrand(out short pBrand)
        {
            // The probe runs only while the cached status is Unknown; if the helper itself answers
            // Unknown, the next call probes again.
            if (_getCpuBrandStatus == ComUtils.InterfaceMethodStatus.Unknown)
            {
                _getCpuBrandStatus = ComUtils.InterfaceMethodPresent(new Guid("7CABC14E-7C51-4AAA-AE3F-CFEB42D5016A"), "GetCPUBrand");
            }
            // When the method is absent, the call is skipped with no retry and no exception; the
            // out parameter must still be assigned, so 0 is returned.
            if (_getCpuBrandStatus == ComUtils.InterfaceMethodStatus.Absent)
            {
                Log.Error("GetCPUBrand is missing");
                pBrand = 0;
                return;
            }

            Exception throwEx = new Exception("GetCPUBrand: max retry count exceeded");
            for (uint i = 1; i <= 3; i++)
            {
                Log.Info("GetCPUBrand Trial #" + i + " start");
                try
                {
                    base.GetCPUBrand(out pBrand);
                    Log.Info("GetCPUBrand Trial #" + i + " end");
                    return;
                }
                catch (Exception ex)
                {
                    Log.Error("GetCPUBrand Trial #" + i + " failed.");
                    if (!DataInfo.isRetryException(ex))
                    {
                        throw;
                    }
                    throwEx = ex;
                    System.Threading.Thread.Sleep(100);
                }
            }
            throw throwEx;
        }
    }
}
