/*
 * Carries text for a Danbury tab's name, explanation, status labels, group captions and grid
 * column headers, plus two string arrays of hard-disk names and states.
 */
namespace PrivacyIconClientGui.Common
{
    public class DanburyTab
    {
        public string TabDanburyName { get; set; }
        public string txtDanburyExplain { get; set; }
        public string lblDanburyStatusValue { get; set; }
        public string GBDSTState { get; set; }
        public string GPHardDisk { get; set; }
        public string DGHardDiskColumnsHeader_HDDName { get; set; }
        public string DGHardDiskColumnsHeader_Status { get; set; }
        public string lblDanStatusCaption { get; set; }
        /// <summary>
        /// No length match with HardDiskState is enforced here.
        /// </summary>
        public string[] HardDiskName { get; set; }
        public string[] HardDiskState { get; set; }
    }
}
