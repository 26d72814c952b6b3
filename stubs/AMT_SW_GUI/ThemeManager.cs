// Stand-in for the maker's control library: the theme of the program's windows. It has one
// light theme; ApplyCurrentTheme raises ThemeChanged so that the windows apply its colours.
using System;
using System.Drawing;

namespace AMT_SW_GUI
{
    public static class ThemeManager
    {
        public static ThemeColors Colors { get; private set; }

        public static event Action ThemeChanged;

        public static void Initialize()
        {
            if (Colors == null)
            {
                Colors = new ThemeColors();
            }
        }

        public static void ApplyCurrentTheme()
        {
            Initialize();
            ThemeChanged?.Invoke();
        }
    }

    public sealed class ThemeColors
    {
        public FormColors Form { get; } = new FormColors();
        public ToolTipColors ToolTip { get; } = new ToolTipColors();
        public LogoImages IntelLogo { get; } = new LogoImages();
        public Color Selection { get; } = Color.FromArgb(0, 113, 197);
        public Color Line { get; } = Color.FromArgb(200, 200, 200);
    }

    public sealed class FormColors
    {
        public Color BackColor { get; } = Color.White;
        public Color ForeColor { get; } = Color.FromArgb(38, 38, 38);
    }

    public sealed class ToolTipColors
    {
        public Color BackColor { get; } = Color.FromArgb(255, 255, 225);
        public Color ForeColor { get; } = Color.Black;
        public Color BorderColor { get; } = Color.Gray;
    }

    /// <summary>
    /// The header logo: a blank placeholder of the header's size unless the program sets one.
    /// </summary>
    public sealed class LogoImages
    {
        private Image logo;

        public Image IntelLogo
        {
            get { return logo ?? (logo = new Bitmap(1, 1)); }
            set { logo = value; }
        }
    }
}
