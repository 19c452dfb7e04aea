namespace CaldaVan.UIFramework
{
    /// <summary>
    /// Describes the editor control of one property: its name and the kind of control.
    /// </summary>
    public class UIControl
    {
        /// <summary>
        /// Creates the description of the editor of the named property.
        /// </summary>
        public UIControl(string propertyName, UIControlType controlType)
        {
            this.PropertyName = propertyName;
            this.ControlType = controlType;
        }

        /// <summary>
        /// The name of the edited property.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// The kind of editor control.
        /// </summary>
        public UIControlType ControlType { get; set; }
    }
}
