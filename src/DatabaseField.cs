using System;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Screen control for an ISDBFieldControl: edits one database field.
    /// </summary>
    public class DatabaseField : CustomControl
    {
        /// <summary>
        /// Raised when the user changes the field's value.
        /// </summary>
        public event EventHandler<ValueChangedArgs> ValueChanged = delegate { };

        /// <summary>
        /// The screen object this control shows.
        /// </summary>
        public ISDBFieldControl FieldControl
        {
            get { return this.ScreenObject as ISDBFieldControl; }
        }

        /// <summary>
        /// The control that edits the value (a ComboBox for combo fields).
        /// </summary>
        public Control EditControl { get; private set; }

        /// <summary>
        /// Whether a photo field may be changed.
        /// </summary>
        public bool AllowPhotoEdit { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DatabaseField(SessionInfo session, ISScreenObject screenObject, bool allowPhotoEdit) :
            base(session, screenObject)
        {
            this.AllowPhotoEdit = allowPhotoEdit;
        }
    }
}
