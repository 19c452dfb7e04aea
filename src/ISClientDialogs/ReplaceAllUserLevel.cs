using System.Collections;
using System.ComponentModel;
using CaldaVan.ISTree;
using CaldaVan.PropertyPageEditor;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// Picks the user level given to every node under the selected one.
    /// </summary>
    public class ReplaceAllUserLevel : IChoiceSource
    {
        /// <summary>
        /// Creates the dialog for the user levels of a project.
        /// </summary>
        public ReplaceAllUserLevel(ISProject project)
        {
            this.Project = project;
        }

        /// <summary>
        /// The project the user levels come from.
        /// </summary>
        [Browsable(false)]
        public ISProject Project { get; private set; }

        /// <summary>
        /// The new user level; none clears it.
        /// </summary>
        [DisplayName("New User Level"), Description("The user level given to the node and every node under it.")]
        [TypeConverter(typeof(NodeConverter))]
        public ISUserLevel NewUserLevel { get; set; }

        /// <summary>
        /// "(None)" and the user levels of the project.
        /// </summary>
        public IEnumerable GetChoices(string propertyName)
        {
            ArrayList choices = new ArrayList { null };
            choices.AddRange(NodeSearch.FindAll<ISUserLevel>(this.Project));
            return choices;
        }
    }
}
