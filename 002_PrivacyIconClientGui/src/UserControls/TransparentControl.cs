/*
 * Base control that paints itself, double-buffers its drawing, and accepts a transparent
 * BackColor.
 */
using System.Windows.Forms;

namespace PrivacyIconClientGui.UserControls
{
    class TransparentControl : Control
    {
        public TransparentControl()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
    }
}
