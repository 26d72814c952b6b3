/*
 * A user control whose constructor only runs the designer initialization.
 */
using System.Windows.Forms;

namespace IMSSDesign.UserControls
{
    public partial class MngFarMachine : UserControl
    {
        public MngFarMachine()
        {
            InitializeComponent();
        }
    }
}
