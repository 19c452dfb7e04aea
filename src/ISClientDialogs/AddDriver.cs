using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using CaldaVan.PropertyPageEditor;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// Picks the type of driver to add from the types the server offers.
    /// </summary>
    public class AddDriver : IChoiceSource
    {
        /// <summary>
        /// Creates the dialog for the offered driver types; the first is preselected.
        /// </summary>
        public AddDriver(IList<string> driverList)
        {
            this.DriverList = driverList;
            this.DriverType = driverList.Count > 0 ? driverList[0] : null;
        }

        /// <summary>
        /// The driver types offered.
        /// </summary>
        [Browsable(false)]
        public IList<string> DriverList { get; private set; }

        /// <summary>
        /// The driver type chosen.
        /// </summary>
        [DisplayName("Driver Type"), Description("The type of driver to add.")]
        [TypeConverter(typeof(NodeConverter))]
        public string DriverType { get; set; }

        /// <summary>
        /// The offered driver types.
        /// </summary>
        public IEnumerable GetChoices(string propertyName)
        {
            return this.DriverList;
        }
    }
}
