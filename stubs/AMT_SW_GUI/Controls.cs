// Stand-in for the maker's control library: the themed controls, each its WinForms namesake
// with the few members the program calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    public class AMT_Label : Label { }

    public class AMT_CheckBox : CheckBox { }

    public class AMT_Panel : Panel { }

    public class AMT_TableLayoutPanel : TableLayoutPanel { }

    public class AMT_LinkLabel : LinkLabel
    {
        /// <summary>Whether the link text is underlined.</summary>
        public bool HasLine
        {
            get { return LinkBehavior != LinkBehavior.NeverUnderline; }
            set { LinkBehavior = value ? LinkBehavior.SystemDefault : LinkBehavior.NeverUnderline; }
        }
    }

    public class AMT_Button : Button
    {
        public AMT_Button(string fontName)
        {
            Font = new Font(fontName, Font.Size);
        }
    }

    public class AMT_TabControl : TabControl
    {
        public AMT_TabControl(string fontName)
        {
            Font = new Font(fontName, Font.Size);
        }
    }

    /// <summary>Paints its own items (the program sets an owner-drawn style and draws none).</summary>
    public class AMT_ComboBox : ComboBox
    {
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }

    public class AMT_ListBox : ListBox
    {
        public Color SelectionBackColor => ThemeColorsOrDefault.Selection;
        public Color SelectionForeColor => Color.White;

        internal static ThemeColors ThemeColorsOrDefault
        {
            get
            {
                ThemeManager.Initialize();
                return ThemeManager.Colors;
            }
        }
    }

    /// <summary>
    /// A group box that draws a line under its content unless HasLine is false, and keeps a
    /// paired shield icon beside its caption.
    /// </summary>
    public class AMT_GroupBox : GroupBox
    {
        private bool hasLine = true;
        private PictureBox pairedUacIcon;

        public bool HasLine
        {
            get { return hasLine; }
            set { hasLine = value; Invalidate(); }
        }

        public Color LineColor => AMT_ListBox.ThemeColorsOrDefault.Line;

        public PictureBox PairedUacIcon
        {
            get { return pairedUacIcon; }
            set { pairedUacIcon = value; PlaceUacIcon(); }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            PlaceUacIcon();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            PlaceUacIcon();
        }

        private void PlaceUacIcon()
        {
            if (pairedUacIcon == null)
            {
                return;
            }
            int captionWidth = TextRenderer.MeasureText(Text, Font).Width;
            int x = RightToLeft == RightToLeft.Yes ? Width - captionWidth - 12 - pairedUacIcon.Width : captionWidth + 12;
            pairedUacIcon.Location = new Point(Math.Max(0, x), 0);
            pairedUacIcon.BringToFront();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (hasLine)
            {
                using (var pen = new Pen(LineColor))
                {
                    e.Graphics.DrawLine(pen, Padding.Left, Height - 1, Width - Padding.Right, Height - 1);
                }
            }
        }
    }

    /// <summary>
    /// The event history grid: the colours of new and reviewed events, and ApplyThemeOnGrid,
    /// raised when a theme is applied so that the window recolours its rows.
    /// </summary>
    public class AMT_DataGridView : DataGridView
    {
        public event Action ApplyThemeOnGrid;

        public AMT_DataGridView(string fontName)
        {
            Font = new Font(fontName, Font.Size);
            ThemeManager.ThemeChanged += OnThemeChanged;
        }

        public Color NewEventColor => Color.Black;
        public Color ReviewedEventColor => Color.Gray;
        public Color SelectionBackColor => AMT_ListBox.ThemeColorsOrDefault.Selection;
        public Color SelectionForeColor => Color.White;

        private void OnThemeChanged()
        {
            ApplyThemeOnGrid?.Invoke();
        }

        protected override void Dispose(bool disposing)
        {
            ThemeManager.ThemeChanged -= OnThemeChanged;
            base.Dispose(disposing);
        }
    }

    /// <summary>A window in the theme's colours.</summary>
    public class AMT_Form : Form
    {
        public AMT_Form()
        {
            ThemeManager.Initialize();
            BackColor = ThemeManager.Colors.Form.BackColor;
            ForeColor = ThemeManager.Colors.Form.ForeColor;
        }
    }

    /// <summary>
    /// Keeps the system's own title bar: with no custom-drawn caption there is nothing to paint
    /// or drag, so each handler leaves the window to the system.
    /// </summary>
    public class AMT_TitleBarManager
    {
        public AMT_TitleBarManager(Form form)
        {
        }

        public void HandlePaint(PaintEventArgs e) { }
        public void HandleShown(EventArgs e) { }
        public void HandleMouseDown(MouseEventArgs e) { }
        public void HandleMouseMove(MouseEventArgs e) { }
        public void HandleMouseUp(MouseEventArgs e) { }
        public void HandleMouseLeave(EventArgs e) { }
    }

    /// <summary>Paints menus in the theme's colours.</summary>
    public class ThemeToolStripRenderer : ToolStripProfessionalRenderer { }
}
