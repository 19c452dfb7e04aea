using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CaldaVan.ISTree;
using CaldaVan.PropertyPageEditor;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// Picks the existing user whose settings the new user copies.
    /// </summary>
    public class AddUser : IChoiceSource
    {
        /// <summary>
        /// Creates the dialog for the users of a project; the first is preselected.
        /// </summary>
        public AddUser(ISProject project)
        {
            this.Project = project;
            this.UserTemplate = NodeSearch.FindAll<ISUser>(project).FirstOrDefault();
        }

        /// <summary>
        /// The project the users come from.
        /// </summary>
        [Browsable(false)]
        public ISProject Project { get; private set; }

        /// <summary>
        /// The user the new user is made from.
        /// </summary>
        [DisplayName("User Template"), Description("The existing user whose settings the new user copies.")]
        [TypeConverter(typeof(NodeConverter))]
        public ISUser UserTemplate { get; set; }

        /// <summary>
        /// The users of the project.
        /// </summary>
        public IEnumerable GetChoices(string propertyName)
        {
            return NodeSearch.FindAll<ISUser>(this.Project);
        }

        /// <summary>
        /// A user to copy must be chosen.
        /// </summary>
        public List<string> Validate()
        {
            List<string> errors = new List<string>();
            if (this.UserTemplate == null)
                errors.Add("Choose the user that the new user is copied from.");
            return errors;
        }
    }
}
