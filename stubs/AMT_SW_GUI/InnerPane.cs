// Stand-in for the maker's control library: a pane whose layout the program leaves alone.
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    public class InnerPane : Panel
    {
    }
}
