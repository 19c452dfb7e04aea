// Stand-in for WPF's PresentationCore assembly, which Mono lacks: only the members that the
// desktop client calls.
using System;
using System.ComponentModel;
using System.Globalization;

namespace System.Windows.Media
{
    /// <summary>
    /// Converts a Color to and from its text, "#AARRGGBB" (or "#RRGGBB", opaque), so that a
    /// property grid edits it.
    /// </summary>
    public class ColorConverter : TypeConverter
    {
        /// <summary>
        /// A colour is read from text.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Reads "#AARRGGBB" or "#RRGGBB"; any other text is refused with a FormatException.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            text = text.Trim();
            uint argb;
            if (!text.StartsWith("#") || (text.Length != 7 && text.Length != 9) ||
                !uint.TryParse(text.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out argb))
            {
                throw new FormatException("\"" + text + "\" is not a colour: type #AARRGGBB or #RRGGBB.");
            }

            if (text.Length == 7)
            {
                argb |= 0xFF000000;
            }

            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }
}
