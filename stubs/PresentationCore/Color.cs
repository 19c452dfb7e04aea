// Stand-in for WPF's PresentationCore assembly, which Mono lacks: only the members that the
// desktop client calls. It travels inside serialized tree nodes, so it is [Serializable].
using System;
using System.ComponentModel;

namespace System.Windows.Media
{
    /// <summary>
    /// An sRGB colour with an alpha channel.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ColorConverter))]
    public struct Color : IEquatable<Color>
    {
        private byte a;
        private byte r;
        private byte g;
        private byte b;

        /// <summary>
        /// Gets or sets the alpha channel (0 = transparent, 255 = opaque).
        /// </summary>
        public byte A
        {
            get { return this.a; }
            set { this.a = value; }
        }

        /// <summary>
        /// Gets or sets the red channel.
        /// </summary>
        public byte R
        {
            get { return this.r; }
            set { this.r = value; }
        }

        /// <summary>
        /// Gets or sets the green channel.
        /// </summary>
        public byte G
        {
            get { return this.g; }
            set { this.g = value; }
        }

        /// <summary>
        /// Gets or sets the blue channel.
        /// </summary>
        public byte B
        {
            get { return this.b; }
            set { this.b = value; }
        }

        /// <summary>
        /// Creates a colour from alpha, red, green and blue values.
        /// </summary>
        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            Color color = new Color();
            color.a = a;
            color.r = r;
            color.g = g;
            color.b = b;
            return color;
        }

        /// <summary>
        /// Creates an opaque colour from red, green and blue values.
        /// </summary>
        public static Color FromRgb(byte r, byte g, byte b)
        {
            return FromArgb(255, r, g, b);
        }

        /// <summary>
        /// Compares two colours channel by channel.
        /// </summary>
        public static bool operator ==(Color color1, Color color2)
        {
            return color1.Equals(color2);
        }

        /// <summary>
        /// Compares two colours channel by channel.
        /// </summary>
        public static bool operator !=(Color color1, Color color2)
        {
            return !color1.Equals(color2);
        }

        /// <summary>
        /// Tells whether both colours have the same four channels.
        /// </summary>
        public bool Equals(Color color)
        {
            return this.a == color.a && this.r == color.r && this.g == color.g && this.b == color.b;
        }

        /// <summary>
        /// Tells whether the object is a colour with the same four channels.
        /// </summary>
        public override bool Equals(object o)
        {
            return o is Color && this.Equals((Color)o);
        }

        /// <summary>
        /// Hash of the four channels.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.a << 24) | (this.r << 16) | (this.g << 8) | this.b;
        }

        /// <summary>
        /// The colour as #AARRGGBB, as WPF writes it.
        /// </summary>
        public override string ToString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", this.a, this.r, this.g, this.b);
        }
    }
}
