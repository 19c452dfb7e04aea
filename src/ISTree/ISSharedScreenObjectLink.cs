using System;
using System.Collections.Generic;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// Shows a shared screen object at this object's position.
    /// </summary>
    [Serializable]
    public class ISSharedScreenObjectLink : ISScreenObject
    {
        private NodeLink<ISSharedScreenObject> sharedScreenObject;

        /// <summary>
        /// The shared object shown, or null.
        /// </summary>
        public ISSharedScreenObject SharedScreenObject
        {
            get { return this.sharedScreenObject.Get(this); }
            set { this.sharedScreenObject.Set(value); }
        }

        /// <summary>
        /// False: its own settings are edited in a property grid.
        /// </summary>
        public override bool HasCustomUIForm
        {
            get { return false; }
        }

        /// <summary>
        /// Checks the object, and that it shows a shared object.
        /// </summary>
        public override List<ValidationError> Validate()
        {
            List<ValidationError> errors = base.Validate();
            if (this.SharedScreenObject == null)
            {
                errors.Add(new ValidationError("Choose the shared screen object to show."));
            }

            return errors;
        }
    }
}
