using CaldaVan.DesktopClient;
using CaldaVan.ISTree;

namespace CaldaVan.UIFramework
{
    /// <summary>
    /// Conversions from the tree's drawing types to Windows Forms types.
    /// </summary>
    public static class UIConversion
    {
        /// <summary>
        /// Returns the Windows Forms font for a label text format.
        /// </summary>
        public static System.Drawing.Font GetFont(TextFormat format)
        {
            return ISDraw.GetFont(format);
        }
    }
}
