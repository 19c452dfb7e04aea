using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using CaldaVan.PropertyPageEditor;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// Picks the type of communication method to add from the types the server offers.
    /// </summary>
    public class AddCommMethod : IChoiceSource
    {
        /// <summary>
        /// Creates the dialog for the offered types; the first is preselected.
        /// </summary>
        public AddCommMethod(IList<string> commMethodList)
        {
            this.CommMethodList = commMethodList;
            this.CommMethodType = commMethodList.Count > 0 ? commMethodList[0] : null;
        }

        /// <summary>
        /// The communication method types offered.
        /// </summary>
        [Browsable(false)]
        public IList<string> CommMethodList { get; private set; }

        /// <summary>
        /// The communication method type chosen.
        /// </summary>
        [DisplayName("Comm Method Type"), Description("The type of communication method to add.")]
        [TypeConverter(typeof(NodeConverter))]
        public string CommMethodType { get; set; }

        /// <summary>
        /// The offered types.
        /// </summary>
        public IEnumerable GetChoices(string propertyName)
        {
            return this.CommMethodList;
        }
    }
}
