using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using CaldaVan.ISTree;

namespace CaldaVan.ProductImages
{
    /// <summary>
    /// Gives the program's images by file name and the icons of the project tree. The art is
    /// not part of the program: each name gets a blank placeholder of a fitting size, made once
    /// and then reused.
    /// </summary>
    public static class Loader
    {
        /// <summary>
        /// The size of tree icons.
        /// </summary>
        public static readonly Size TreeImageSize = new Size(16, 16);

        /// <summary>
        /// The size of a placeholder whose name matches no known kind.
        /// </summary>
        public static readonly Size DefaultImageSize = new Size(32, 32);

        /// <summary>
        /// The key of the icon used when a node names none.
        /// </summary>
        public const string DefaultTreeImageKey = "Default";

        private static readonly object syncRoot = new object();

        private static readonly Dictionary<string, Image> images = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);

        private static readonly Dictionary<string, Image> treeImages = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Returns the image of the given file name (for example "menu_live.png"). The same
        /// Image is returned for every call with the name; callers must not dispose it.
        /// </summary>
        public static Image GetImage(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            lock (syncRoot)
            {
                Image image;
                if (!images.TryGetValue(name, out image))
                {
                    image = CreatePlaceholder(name);
                    images[name] = image;
                }

                return image;
            }
        }

        /// <summary>
        /// Prepares an image list for the project tree: 16x16 (or the given size), 32-bit
        /// colour, and the default icon at index 0. Node icons are added by GetImageIndex.
        /// </summary>
        public static void BuildTreeImageList(ImageList list, Size? imageSize = null, Color? transparentColor = null)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            list.Images.Clear();
            list.ColorDepth = ColorDepth.Depth32Bit;
            list.ImageSize = imageSize ?? TreeImageSize;
            list.TransparentColor = transparentColor ?? Color.Transparent;
            list.Images.Add(DefaultTreeImageKey, GetTreeImage(DefaultTreeImageKey));
        }

        /// <summary>
        /// Returns the index in the list of the node's icon for the given key, adding the icon
        /// when the list lacks it. The placeholder icons look the same expanded, collapsed and
        /// selected, so those flags do not change the key.
        /// </summary>
        public static int GetImageIndex(ImageList list, ISObject obj, string imageKey, bool expanded, bool selected)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            string key = imageKey;
            if (string.IsNullOrEmpty(key))
            {
                key = obj != null ? obj.ImageKey : null;
            }

            if (string.IsNullOrEmpty(key))
            {
                key = DefaultTreeImageKey;
            }

            int index = list.Images.IndexOfKey(key);
            if (index < 0)
            {
                list.Images.Add(key, GetTreeImage(key));
                index = list.Images.IndexOfKey(key);
            }

            return index;
        }

        /// <summary>
        /// Returns the icon of a properties form: the tree icon of the requested key (the edited
        /// node's ImageKey or the edited type's name).
        /// </summary>
        public static Image GetPropertyPageIcon(ImageList list, object editObject, string requestedKey)
        {
            string key = requestedKey;
            if (string.IsNullOrEmpty(key))
            {
                key = editObject != null ? editObject.GetType().Name : DefaultTreeImageKey;
            }

            if (list != null)
            {
                int index = list.Images.IndexOfKey(key);
                if (index >= 0)
                {
                    return list.Images[index];
                }
            }

            return GetTreeImage(key);
        }

        /// <summary>
        /// Returns the cached tree icon placeholder of the key.
        /// </summary>
        private static Image GetTreeImage(string key)
        {
            lock (syncRoot)
            {
                Image image;
                if (!treeImages.TryGetValue(key, out image))
                {
                    image = CreateBitmap(TreeImageSize, Color.Transparent);
                    treeImages[key] = image;
                }

                return image;
            }
        }

        /// <summary>
        /// Makes the blank placeholder of an image name: its size comes from the name's kind
        /// (menu, button, banner, background); a JPEG is opaque, any other format transparent.
        /// </summary>
        private static Image CreatePlaceholder(string name)
        {
            string fileName = Path.GetFileName(name);
            bool opaque = fileName.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) ||
                fileName.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase);

            if (fileName.StartsWith("SystemLogon", StringComparison.OrdinalIgnoreCase))
            {
                // The logon background, shown zoomed on a black panel.
                return CreateBitmap(new Size(1024, 768), Color.Black);
            }

            Size size = DefaultImageSize;
            if (fileName.StartsWith("menu_", StringComparison.OrdinalIgnoreCase))
            {
                // Main menu items show their image unscaled in 36x36 slots.
                size = new Size(36, 36);
            }
            else if (fileName.StartsWith("hmv_", StringComparison.OrdinalIgnoreCase))
            {
                // The hardware view's status faces: blank, in the colour of the state they show.
                Color state = fileName.Contains("caution") ? Color.Orange : fileName.Contains("offline") ? Color.IndianRed
                    : fileName.Contains("online") ? Color.SeaGreen : Color.Gray;
                return CreateBitmap(new Size(64, 64), state);
            }
            else if (fileName.StartsWith("av_", StringComparison.OrdinalIgnoreCase))
            {
                // Button faces of the Brineno view.
                size = new Size(64, 64);
            }
            else if (fileName.StartsWith("banner", StringComparison.OrdinalIgnoreCase))
            {
                // The About box banner.
                size = new Size(400, 124);
            }

            return CreateBitmap(size, opaque ? Color.LightGray : Color.Transparent);
        }

        /// <summary>
        /// Makes a bitmap of one colour.
        /// </summary>
        private static Bitmap CreateBitmap(Size size, Color color)
        {
            var bitmap = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(color);
            }

            return bitmap;
        }
    }
}
