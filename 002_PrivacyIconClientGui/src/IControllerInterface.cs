/*
 * Declares three interfaces and no logic. IExtendedInfo stores TPM, AMT and Danbury status through
 * setters that take typed or string values and return int, and hands most of it back through
 * String getters. IMEStatusCommands takes an IExtendedInfo by ref, either to fill it or to request
 * a remote access connection. IMEStatusEventsHandler is the callback side, with balloon
 * notifications, opening the GUI and reporting a failed remote access.
 */
using System;
using System.Collections.Generic;

namespace PrivacyIconClientGui {
    public interface IExtendedInfo {
        //TPM
        int setTPMVersion(string TPMVersion, string TCGSpecVersion);
        int setTPMState(Definition.ETPMState TPMState);
        /// <summary>
        /// Takes three flags in one call, while the ownership, activation and enablement getters
        /// further down each return a String.
        /// </summary>
        int setTPMOperational(bool bActive, bool bOwned, bool bEnabled);
        int setTPMFailure(Definition.ETPMFailReason TPMFailReason);
         //AMT
        int setRebootReason(string reason);
        /// <summary>
        /// Takes three strings despite the b prefixes; getSOLstate, getIDERstate and
        /// getSystemDefenseState are the matching readers.
        /// </summary>
        int setSessionReport(string bSOL, string bIDER, string bSystemDefense);
        int setAMTVersion(string AMTVersion);
        int setAMTPowerPolicy(String policyBuffer);
        /// <summary>
        /// Network status is keyed by interface index, and getAMTNetworkStatus takes the same index
        /// to read it back as a LAN_SETTINGS value.
        /// </summary>
        int setAMTNetworkStatus(Definition.EAMTInterfaceIndex AMTInterface, Definition.LAN_SETTINGS networkStatus);
        int setAMTLMSVersion(string NewLMSPath);
        int setAMTHECIVersion(string hecVersion);
        int setAMTWebUIState(Definition.EAMTWebUIState AMTWebUIState);
        int setAMTState(Definition.EAMTState AMTState);
        int setEventHistory(List<Definition.HistoryEvent> eventList);
        int setSystemUUID(String UUID);
        int setAMTConfiguration(Definition.EAMTConfiguration AMTConfiguration);
        int setUpdateValue(bool updated);
        /// <summary>
        /// Takes both the status and the connection type, while getRemoteAccess returns a single
        /// String.
        /// </summary>
        int setRemoteAccess(Definition.ERemoteAccessStatus RemoteAccessStatus, Definition.EAMTConnectionType connectionType);
        int setAMTConnectionStatus(String connectionStatus);
        int setAMTSKUState(String amtSKU);
        int setTPMSKUState(String tpmSKU);

		int setDanburyState(string DanburyState);
        int setDanburySKU(string DanburySKU);
        int setDanburyHDDStatus(string DanburyHDDStatus);
        int setAMTBasicSKU(string AMTBasicSKU);
        int setAMTB43SKU(string AMTB43SKU);
        int setAMTNetworkConnectionType(Definition.EAMTConnectionType amtConnectionType);
       
        String getTPMSKUState();
        String getTPMVersion();
        String getTPMState();
        String getTPMOwnership();
        String getTPMActivation();
        String getTPMEnablement();
        String getTPMFailure();
        String getTPMStatus();
        String getTCPSpecVersion();
        //AMT
        String getAMTSKUState();
        String getAMTVersion();
        String getAMTPowerPolicy();
        String getAMTLMSVersion();
        String getAMTHECIVersion();
        String getAMTWebUIState();
        String getAMTState();
        String getRebootReason();
        String getSOLstate();
        String getIDERstate();
        String getSystemDefenseState();
        String getSystemUUID();
        String getAMTConfiguration();
        String getRemoteAccess();
        String getAMTConnectionStatus();
        String getCILARequestSubmitted();               
		
		/// <summary>
		/// Setter for the value read by getCILARequestSubmitted just above, and like it, it uses a
		/// String.
		/// </summary>
		int setCILARequestSubmitted(String CilaReqSubmitted);

        Definition.LAN_SETTINGS getAMTNetworkStatus(Definition.EAMTInterfaceIndex AMTInterface);
        List<Definition.HistoryEvent> getEventHistory();
        bool isUpdated();
        /// <summary>
        /// Returns void, unlike the int-returning setters above.
        /// </summary>
        void setHECIDisabledState(bool HECIEnables);
        Definition.EAMTConnectionType getAMTNetworkConnectionType();
        String getAMTBasicSKU();
        String getAMTB43SKU();
        bool getShowWirelessInfo();
		/// <summary>
		/// Returns the AMT state as the enum, next to getAMTState, which returns it as a String.
		/// </summary>
		Definition.EAMTState getAMT_EAMTState();
        /// <summary>
        /// Returns a String and also writes the state enum through the ref argument, so callers
        /// must pass an initialized variable.
        /// </summary>
        String getDanburyState(ref Definition.EDanburyState DanState);
        String getDanburySKU();
        String getDanburyHDDState();
    }
    public interface IMEStatusEventsHandler {
        void showNotificationBaloon(string p_title, string p_message);
        void openGui();
        void RemoteAccessFailed(String errorMessage);
        /// <summary>
        /// Paired with setShowApplicationState to read and write one boolean flag.
        /// </summary>
        bool getShowApplicationState();
        void setShowApplicationState(bool p_isShow);
    }
    public interface IMEStatusCommands {
        /// <summary>
        /// Because the parameter is ref, an implementation may assign a new object to the caller's
        /// variable instead of filling the one passed in.
        /// </summary>
        void GetExtendedInfo(ref IExtendedInfo extendedInfo);
        void RemoteAccessConnectionRequest(bool connect, ref IExtendedInfo extendedInfo);
    }
}
