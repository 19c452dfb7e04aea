namespace CaldaVan.UIFramework
{
    /// <summary>
    /// Binds an editor control description to the object whose property it edits (kept in a
    /// control's Tag).
    /// </summary>
    public class PropertyData
    {
        /// <summary>
        /// Creates the binding of a control description to its target object.
        /// </summary>
        public PropertyData(UIControl control, object target)
        {
            this.Control = control;
            this.Target = target;
        }

        /// <summary>
        /// The editor control description.
        /// </summary>
        public UIControl Control { get; set; }

        /// <summary>
        /// The object whose property is edited.
        /// </summary>
        public object Target { get; set; }
    }
}
