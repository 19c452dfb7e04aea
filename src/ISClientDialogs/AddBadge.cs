using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CaldaVan.ISTree;
using CaldaVan.PropertyPageEditor;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// Picks the existing badge that the new badge is copied from.
    /// </summary>
    public class AddBadge : IChoiceSource
    {
        /// <summary>
        /// Creates the dialog for the badges of a project; the first is preselected.
        /// </summary>
        public AddBadge(ISProject project)
        {
            this.Project = project;
            this.BadgeTemplate = NodeSearch.FindAll<ISBadge>(project).FirstOrDefault();
        }

        /// <summary>
        /// The project the badges come from.
        /// </summary>
        [Browsable(false)]
        public ISProject Project { get; private set; }

        /// <summary>
        /// The badge copied.
        /// </summary>
        [DisplayName("Badge Template"), Description("The existing badge that the new badge is copied from.")]
        [TypeConverter(typeof(NodeConverter))]
        public ISObject BadgeTemplate { get; set; }

        /// <summary>
        /// The badges of the project.
        /// </summary>
        public IEnumerable GetChoices(string propertyName)
        {
            return NodeSearch.FindAll<ISBadge>(this.Project);
        }

        /// <summary>
        /// A badge to copy must be chosen.
        /// </summary>
        public List<string> Validate()
        {
            List<string> errors = new List<string>();
            if (this.BadgeTemplate == null)
                errors.Add("Choose the badge that the new badge is copied from.");
            return errors;
        }
    }
}
