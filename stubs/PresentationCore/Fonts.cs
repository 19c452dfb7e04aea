// Stand-in for WPF's PresentationCore assembly, which Mono lacks: only the members that the
// desktop client calls. The font values travel inside serialized tree nodes, so they are
// [Serializable].
using System;

namespace System.Windows
{
    /// <summary>
    /// The thickness of a typeface, as an OpenType weight (400 = normal, 700 = bold).
    /// </summary>
    [Serializable]
    public struct FontWeight : IEquatable<FontWeight>
    {
        private int weight;

        internal FontWeight(int weight)
        {
            this.weight = weight;
        }

        /// <summary>
        /// The OpenType weight value.
        /// </summary>
        private int ToOpenTypeWeight()
        {
            // A default (zeroed) value stands for Normal.
            return this.weight == 0 ? 400 : this.weight;
        }

        /// <summary>
        /// Compares two weights.
        /// </summary>
        public static bool operator ==(FontWeight left, FontWeight right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Compares two weights.
        /// </summary>
        public static bool operator !=(FontWeight left, FontWeight right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Tells whether both weights are the same.
        /// </summary>
        public bool Equals(FontWeight obj)
        {
            return this.ToOpenTypeWeight() == obj.ToOpenTypeWeight();
        }

        /// <summary>
        /// Tells whether the object is the same weight.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is FontWeight && this.Equals((FontWeight)obj);
        }

        /// <summary>
        /// Hash of the weight value.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToOpenTypeWeight();
        }

        /// <summary>
        /// The weight's name ("Normal", "Bold") or its number.
        /// </summary>
        public override string ToString()
        {
            switch (this.ToOpenTypeWeight())
            {
                case 400:
                    return "Normal";
                case 700:
                    return "Bold";
                default:
                    return this.ToOpenTypeWeight().ToString();
            }
        }
    }

    /// <summary>
    /// The predefined font weights.
    /// </summary>
    public static class FontWeights
    {
        /// <summary>
        /// Weight 400.
        /// </summary>
        public static FontWeight Normal
        {
            get { return new FontWeight(400); }
        }

        /// <summary>
        /// Weight 700.
        /// </summary>
        public static FontWeight Bold
        {
            get { return new FontWeight(700); }
        }
    }

    /// <summary>
    /// The slant of a typeface: normal, oblique or italic.
    /// </summary>
    [Serializable]
    public struct FontStyle : IEquatable<FontStyle>
    {
        // 0 = Normal, 1 = Oblique, 2 = Italic, as in WPF.
        private int style;

        internal FontStyle(int style)
        {
            this.style = style;
        }

        /// <summary>
        /// Compares two styles.
        /// </summary>
        public static bool operator ==(FontStyle left, FontStyle right)
        {
            return left.style == right.style;
        }

        /// <summary>
        /// Compares two styles.
        /// </summary>
        public static bool operator !=(FontStyle left, FontStyle right)
        {
            return left.style != right.style;
        }

        /// <summary>
        /// Tells whether both styles are the same.
        /// </summary>
        public bool Equals(FontStyle obj)
        {
            return this.style == obj.style;
        }

        /// <summary>
        /// Tells whether the object is the same style.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is FontStyle && this.Equals((FontStyle)obj);
        }

        /// <summary>
        /// Hash of the style value.
        /// </summary>
        public override int GetHashCode()
        {
            return this.style;
        }

        /// <summary>
        /// The style's name.
        /// </summary>
        public override string ToString()
        {
            switch (this.style)
            {
                case 1:
                    return "Oblique";
                case 2:
                    return "Italic";
                default:
                    return "Normal";
            }
        }
    }

    /// <summary>
    /// The predefined font styles.
    /// </summary>
    public static class FontStyles
    {
        /// <summary>
        /// Upright characters.
        /// </summary>
        public static FontStyle Normal
        {
            get { return new FontStyle(0); }
        }

        /// <summary>
        /// Slanted characters.
        /// </summary>
        public static FontStyle Oblique
        {
            get { return new FontStyle(1); }
        }
    }

    /// <summary>
    /// How far a typeface is condensed or expanded, as an OpenType stretch (5 = normal).
    /// </summary>
    [Serializable]
    public struct FontStretch : IEquatable<FontStretch>
    {
        private int stretch;

        internal FontStretch(int stretch)
        {
            this.stretch = stretch;
        }

        /// <summary>
        /// The OpenType stretch value (1-9).
        /// </summary>
        private int ToOpenTypeStretch()
        {
            // A default (zeroed) value stands for Normal.
            return this.stretch == 0 ? 5 : this.stretch;
        }

        /// <summary>
        /// Compares two stretches.
        /// </summary>
        public static bool operator ==(FontStretch left, FontStretch right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Compares two stretches.
        /// </summary>
        public static bool operator !=(FontStretch left, FontStretch right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Tells whether both stretches are the same.
        /// </summary>
        public bool Equals(FontStretch obj)
        {
            return this.ToOpenTypeStretch() == obj.ToOpenTypeStretch();
        }

        /// <summary>
        /// Tells whether the object is the same stretch.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is FontStretch && this.Equals((FontStretch)obj);
        }

        /// <summary>
        /// Hash of the stretch value.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToOpenTypeStretch();
        }

        /// <summary>
        /// The stretch's name ("Normal") or its number.
        /// </summary>
        public override string ToString()
        {
            return this.ToOpenTypeStretch() == 5 ? "Normal" : this.ToOpenTypeStretch().ToString();
        }
    }

    /// <summary>
    /// The predefined font stretches.
    /// </summary>
    public static class FontStretches
    {
        /// <summary>
        /// Stretch 5.
        /// </summary>
        public static FontStretch Normal
        {
            get { return new FontStretch(5); }
        }
    }
}

namespace System.Windows.Media
{
    /// <summary>
    /// A family of typefaces, named by its source string (for example "Arial").
    /// </summary>
    [Serializable]
    public class FontFamily
    {
        /// <summary>
        /// Creates a family from its name.
        /// </summary>
        public FontFamily(string familyName)
        {
            this.Source = familyName;
        }

        /// <summary>
        /// The family name the font was created from.
        /// </summary>
        public string Source { get; private set; }

        /// <summary>
        /// Families are equal when their names are.
        /// </summary>
        public override bool Equals(object o)
        {
            FontFamily other = o as FontFamily;
            return other != null && string.Equals(this.Source, other.Source, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Hash of the family name.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Source == null ? 0 : this.Source.ToUpperInvariant().GetHashCode();
        }

        /// <summary>
        /// The family name.
        /// </summary>
        public override string ToString()
        {
            return this.Source;
        }
    }

    /// <summary>
    /// Converts a FontFamily to and from its name.
    /// </summary>
    public class FontFamilyConverter : System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// A family can be made from a string.
        /// </summary>
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Makes a family from its name.
        /// </summary>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string name = value as string;
            if (name != null)
            {
                return new FontFamily(name);
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Gives a family's name as a string.
        /// </summary>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            FontFamily family = value as FontFamily;
            if (family != null && destinationType == typeof(string))
            {
                return family.Source;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
