using System.Collections;

namespace CaldaVan.PropertyPageEditor
{
    /// <summary>
    /// An edited object that offers the values a property can take; a property marked with
    /// <see cref="NodeConverter"/> then shows them in a drop-down list.
    /// </summary>
    public interface IChoiceSource
    {
        /// <summary>
        /// The values the named property can take.
        /// </summary>
        IEnumerable GetChoices(string propertyName);
    }
}
