/*
 * Holds provisioning details: control mode and method, a creation time stamp kept as a string, a
 * certificate hash as raw bytes, and the certificate object itself.
 */
namespace PrivacyIconClientGui.Common
{
    using System;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// Storing provisioning information
    /// </summary>
    public class ProvisioningInfo
    {
        public Definitions.ControlMode controlMode;
        public Definitions.ProvisioningMethod provisioningMethod;
        public String creationTimeStamp;
        public byte[] certHash;
        public X509Certificate2 X509Cert;
    }
}
