/*
 * Defines value enums and a query contract for platform manageability facts: the state of each
 * feature, customer and platform type, manageability mode, firmware and boot details, and CPU
 * brand. Every method returns its results through out parameters rather than a return value, so
 * callers must declare variables to receive them. The enums carry no explicit values except
 * LmsCpuBrand, so their members number from zero in the order listed.
 */
namespace PrivacyIconClientGui.COMCommands
{
    public enum LmsFeatureState
    {
        NOT_PRESENT,
        DISABLED,
        ENABLED,
        AVAILABLE
    }

    public enum LmsFeatures
    {
        AMT,
        IRWT,
        QST,
        TDT,
        SOFTCREEK,
        VE,
        DT,
        NAND,
        MPC,
        ICC_OVER_CLOCK_IN,
        PAV,
        SPK,
        RCA,
        RPAT,
        IPV6,
        KVM,
        OCH,
        DAL,
        TLS,
        CILA,
        LAKEHOUSTON,
        PSR,
        /// <summary>
        /// Placed last so that its implicit value, 22, equals the number of features listed before
        /// it; it is a count, not a feature.
        /// </summary>
        FEATURES_NUM
    }
    
    public enum LmsCustomerType
    { 
        CORPORATE,
        CONSUMER,
        WRONG_CUSTOMER_TYPE
    }

    public enum LmsPlatformType
    {
        MOBILE,
        DESKTOP,
        SERVER,
        WORKSTATION
    }

    public enum LmsManageabilityMode
    {
        NONE,
        NOT_KNOWN,
        VPRO,
        STANDARD,
        L3,
        SBT
    }

    public enum LmsCpuBrand
    {
        /// <summary>
        /// Only these two values are named, so a raw number cast to this enum lands on a member
        /// only when it is 6 or 7; any other number is still legal but has no name.
        /// </summary>
        XeonVPro = 6,
        Unknown = 7
    }

    public interface IManageabilityCommands
    {
        void GetTheFeatureState(LmsFeatures feature, out LmsFeatureState featureState);
        void GetFeaturesState(out short[] featureStates);
        void GetCustomerType(out LmsCustomerType customerType);
        void GetPlatformType(out LmsPlatformType platformType);
        void GetManageabilityMode(out LmsManageabilityMode manageabilityMode);
        void GetFWInfo(out string mebxVersion, out uint biosBootState, out bool cryptoFuseEnabled, out bool localFWupdateEnabled);
        void GetPmcVersion(out string pmcVersion);
        void GetMeasuredBootState(out bool measuredBootState);
        void GetCpuBrand(out LmsCpuBrand cpuBrand);
    }
}
