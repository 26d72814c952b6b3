//------------------------------------------------------------------------------
// Typed access to Properties/Resources.resx (strings) and to the images embedded from
// Properties/Resources/. Written in the form Visual Studio's resource generator gives.
//------------------------------------------------------------------------------
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace PrivacyIconClientGui.Properties
{
    internal class Resources
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("PrivacyIconClientGui.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        static Icon GetIcon(string file)
        {
            return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("PrivacyIconClientGui.Properties.Resources." + file));
        }

        static Bitmap GetBitmap(string file)
        {
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("PrivacyIconClientGui.Properties.Resources." + file));
        }

        internal static string KEY_ESCAPE => ResourceManager.GetString("KEY_ESCAPE", Culture);
    }
}
