// Stand-in for the DesktopBridge.Helpers package (not served by NuGet here): tells whether the
// process runs as a packaged app. A process on this machine never does.
namespace DesktopBridge
{
    public class Helpers
    {
        public bool IsRunningAsUwp()
        {
            return false;
        }
    }
}
