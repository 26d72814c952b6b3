/*
 * Text box whose command-key override returns false for every key.
 */
using System.Windows.Forms;

namespace PrivacyIconClientGui
{
    public class MyTextBox : TextBox
    {
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return false;
        }
    }
}
