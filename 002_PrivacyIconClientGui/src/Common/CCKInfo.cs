/*
 * Derives one status for the client-control module from its RCS capability, whether switching to
 * RCS is allowed, and the AMT state passed to the constructor. EnabledStatus recomputes the value
 * on every read. It logs an error when the result differs from the RpatState field, which callers
 * set, and returns the computed value either way.
 */
using PrivacyIconClientGui.Common;

namespace PrivacyIconClientGui.Common
{
    /// <summary>
    /// ClientControl Module Info
    /// </summary>
    public class CCKInfo
    {
        public CCKInfo(ref AMTInfo ai) 
        {
            _AMTInfo = ai;
        }

        public Definitions.EEnabledStatus RcsCapable { get; set; }
        public Definitions.EEnabledStatus SwitchToRcsAllowed {get; set;}                

        public Definitions.ECCKStatus EnabledStatus 
        { 
            get 
            {
                Definitions.ECCKStatus status;
                switch (RcsCapable) 
                {                
                    case Definitions.EEnabledStatus.INFORMATION_UNAVAILABLE:
                        status = Definitions.ECCKStatus.INFORMATION_UNAVAILABLE; 
                        break;
                    case Definitions.EEnabledStatus.Disabled:
                        status = Definitions.ECCKStatus.NotDetected;
                        break;
                    case Definitions.EEnabledStatus.Enabled:
                        // Only an Enabled capability needs the other two inputs. For example,
                        // capable with switch allowed Disabled and AMT ENABLED gives Disabled,
                        // while all three enabled gives Enabled.
                        if ((SwitchToRcsAllowed == Definitions.EEnabledStatus.Enabled)
                            && (_AMTInfo.Enabled == Definitions.EAMTState.ENABLED))
                        {
                            status = Definitions.ECCKStatus.Enabled;
                        }
                        else
                        {
                            status = Definitions.ECCKStatus.Disabled;
                        }
                        break;
                    default:
                        status = Definitions.ECCKStatus.INFORMATION_UNAVAILABLE; 
                        break;
                }

                // The mismatch is only logged; RpatState never changes the returned status.
                if (status != RpatState)
                {
                    Log.Error("CCKstate(" + status + ") != RpatState(" + RpatState + ")");
                }
                return status;

            } 
        }

        private AMTInfo _AMTInfo;
        public Definitions.ECCKStatus RpatState;
    }
}
