/*
 * Holds an enabled flag, a Danbury state enum value and an HDD status string.
 */
using System;

namespace PrivacyIconClientGui.Common
{
    public class DanburyInforamtion
    {
        public Boolean Enabled { get; set; }
        public Definitions.EDanburyState DanburyStatus { get; set; }
        public string HDDStatus { get; set; }
    }
}
