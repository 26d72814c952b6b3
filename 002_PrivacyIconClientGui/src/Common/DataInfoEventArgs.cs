/*
 * Wraps a DataInfo value in EventArgs so it can travel with an event; the constructor stores
 * whatever it receives, and the property can be replaced later.
 */
using System;
using System.Xml.Serialization;
using PrivacyIconClientGui.Common;
using System.Security.Cryptography.X509Certificates;

namespace PrivacyIconClientGui.Common
{
    public class DataInfoEventArgs : EventArgs
    {
        public DataInfo dataInfo { get; set; }

        public DataInfoEventArgs(DataInfo _dataInfo)
        {
            this.dataInfo = _dataInfo;
        }
    }
}
