// Stand-in for the management service's manageability coclass: answers from the firmware state
// file (FirmwareState).
using System;

namespace AMT_COM_InterfaceLib
{
    public class Manageability_CommandsClass : IManageability_Commands
    {
        public Manageability_CommandsClass()
        {
            FirmwareState.CheckInstalled();
        }

        public virtual void GetCustomerType(out CUSTOMER_TYPE pType)
        {
            FirmwareState.Enter(nameof(GetCustomerType));
            pType = (CUSTOMER_TYPE)FirmwareState.GetShort("platform.customerType");
        }

        public virtual void GetFeaturesState(out short[] ppStates)
        {
            FirmwareState.Enter(nameof(GetFeaturesState));
            var features = (FEATURES[])Enum.GetValues(typeof(FEATURES));
            ppStates = new short[features.Length];
            for (int i = 0; i < features.Length; i++)
                ppStates[i] = FirmwareState.GetShort("feature." + features[i]);
        }

        public virtual void GetFWInfo(out string pMEBxVersion, out uint pBiosBootState, out bool pCryptoFuseEnable, out bool pLocalFWupdateEnable)
        {
            FirmwareState.Enter(nameof(GetFWInfo));
            pMEBxVersion = FirmwareState.Get("fw.mebxVersion");
            pBiosBootState = FirmwareState.GetUInt("fw.biosBootState");
            pCryptoFuseEnable = FirmwareState.GetBool("fw.cryptoFuse");
            pLocalFWupdateEnable = FirmwareState.GetBool("fw.localFwUpdate");
        }

        public virtual void GetMenageabiltyMode(out MENAGEABILTY_MODE pMode)
        {
            FirmwareState.Enter(nameof(GetMenageabiltyMode));
            pMode = (MENAGEABILTY_MODE)FirmwareState.GetShort("platform.manageabilityMode");
        }

        public virtual void GetPlatformType(out PLATFORM_TYPE pType)
        {
            FirmwareState.Enter(nameof(GetPlatformType));
            pType = (PLATFORM_TYPE)FirmwareState.GetShort("platform.type");
        }

        public virtual void GetPMCVersion(out string pFwVer)
        {
            FirmwareState.Enter(nameof(GetPMCVersion));
            pFwVer = FirmwareState.Get("pmc.version");
        }

        public virtual void GetTheFeatureState(FEATURES feat, out FEATURE_STATE pState)
        {
            FirmwareState.Enter(nameof(GetTheFeatureState));
            pState = (FEATURE_STATE)FirmwareState.GetShort("feature." + feat);
        }

        public virtual void IsMeasuredBootState(out bool pState)
        {
            FirmwareState.Enter(nameof(IsMeasuredBootState));
            pState = FirmwareState.GetBool("fw.measuredBoot");
        }

        public virtual void GetCPUBrand(out short pBrand)
        {
            FirmwareState.Enter(nameof(GetCPUBrand));
            pBrand = FirmwareState.GetShort("platform.cpuBrand", 7);
        }
    }
}
