using System;
using System.Windows.Forms;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// The program's entry point.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Runs the main window. ProductInfo.Current is not read here: the form's constructor sets
        /// ProductInfo.LoadFromBrandedRegistry before the first read.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new DesktopClientForm());
        }
    }
}
