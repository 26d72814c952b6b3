/*
 * Declares a provider whose four getters each return one of the command or alert interfaces
 * declared alongside it.
 */
namespace PrivacyIconClientGui.COMCommands
{
    public interface ILmsProvider
    {
        IManageabilityCommands Get_Manageability_CommandsClass();
        IPthiCommands Get_PTHI_CommandsClass();
        IATDevice Get_AT_DeviceClass();
        IUnsAlert Get_UNSAlertClass();
    }
}
