using System;
using System.Collections;
using System.Windows.Forms;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Asks which kind of panel (RTU), and how many, to add under a driver.
    /// </summary>
    public class AddPanelForm : Form
    {
        /// <summary>
        /// How many panels to add.
        /// </summary>
        internal NumericUpDown numberToAdd;

        /// <summary>
        /// Class name of the chosen panel type.
        /// </summary>
        public string ClassName { get; private set; }

        /// <summary>
        /// Vendor of the chosen panel type.
        /// </summary>
        public string Vendor { get; private set; }

        /// <summary>
        /// Device name of the chosen panel type.
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// Constructor: rtuList holds the panel types the driver offers.
        /// </summary>
        public AddPanelForm(uint parentID, ISDriver driver, IEnumerable rtuList)
        {
            throw new NotImplementedException();
        }
    }
}
