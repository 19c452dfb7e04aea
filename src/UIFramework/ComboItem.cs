namespace CaldaVan.UIFramework
{
    /// <summary>
    /// A named value shown in a combo box or a bound list.
    /// </summary>
    public class ComboItem
    {
        /// <summary>
        /// Creates an item with the text shown and the value it stands for.
        /// </summary>
        public ComboItem(string name, object value)
        {
            this.Name = name;
            this.Value = value;
        }

        /// <summary>
        /// The text shown for the item.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The value the item stands for.
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// Returns the name, so combos without a DisplayMember show it.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
