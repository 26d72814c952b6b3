/*
 * A plain container of public fields with no logic of its own, recording AMT state, provisioning
 * progress, state and TLS mode, web UI state, CIRA and remote-access settings, connection type and
 * trigger, and SOL, IDER and System Defense activation.
 */
namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// Storing AMT Configurations and CIRA status
    /// </summary>
    public class AMTInfo
    {
        /// <summary>
        /// Starts false until something sets it.
        /// </summary>
        public bool showAMTTab;
        /// <summary>
        /// Enum fields left unassigned start at the value whose underlying number is zero, which
        /// need not be a named member.
        /// </summary>
        public Definitions.EAMTState Enabled;
        public Definitions.EAMT_PROVISIONING_PROGRESS AMTProvisionProgress;
        public Definitions.EAMT_PROVISION_STATE AMTProvisionState;
        public Definitions.EAMT_PROVISIONING_TLS_MODE AMTProvisionTLSMode;
        public Definitions.EAMTWebUIState AMTWEbUIState;
        public Definitions.EEnabledStatus ISCIRAEnabled;
        public Definitions.ECILASubscriptionExists ISCILAConfigured;
        public Definitions.ECIRAUserInitiatedPolicyExists IsCIRAPolicyConfigured;
        public Definitions.ECIRAUserInitiatedPolicyLocalMpsExists IsLocalMpsCIRAPolicyConfigured;
        public Definitions.ERemoteAccessConnectionStatus RemoteAccessConnectionStatus;
        /// <summary>
        /// A second status of the same enum type, kept apart from RemoteAccessConnectionStatus.
        /// </summary>
        public Definitions.ERemoteAccessConnectionStatus FWRemoteAccessConnectionStatus;
        public Definitions.EAMTConnectionType AMTConnectionType;
        public Definitions.EAMTConnectionTrigger RemoteAccessTrigger;
        public Definitions.EActive SOLActivatation;
        public Definitions.EActive IDERActivatation;
        public Definitions.EActive SystemDefenseActivatation;
    }
}
