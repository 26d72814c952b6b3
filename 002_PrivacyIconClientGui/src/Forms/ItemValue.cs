using PrivacyIconClientGui.Common;

namespace PrivacyIconClientGui.Forms
{
    /// <summary>
    /// An entry of the consent message size list: the text shown and the zoom it stands for.
    /// </summary>
    public class ItemValue
    {
        private readonly string text;
        public Definitions.UCZooms Value;

        public ItemValue(string text, Definitions.UCZooms value)
        {
            this.text = text;
            Value = value;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
