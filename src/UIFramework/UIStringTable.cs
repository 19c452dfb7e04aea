using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text.RegularExpressions;

namespace CaldaVan.UIFramework
{
    /// <summary>
    /// The texts shown in the editors for values, keyed as "EnumType.Value".
    /// </summary>
    public class UIStringTable
    {
        /// <summary>
        /// Creates an empty table.
        /// </summary>
        public UIStringTable()
        {
            this.Strings = new Dictionary<string, string>();
        }

        /// <summary>
        /// The texts by key.
        /// </summary>
        public Dictionary<string, string> Strings { get; private set; }

        /// <summary>
        /// Returns the text of a key, or the key itself when the table has none.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string text;
                return this.Strings.TryGetValue(key, out text) ? text : key;
            }
        }

        /// <summary>
        /// Adds a text for every value of every public enum of the assembly: its Description,
        /// or else its name split into words ("DoorOpen" gives "Door Open").
        /// </summary>
        public void LoadDefaults(Assembly assembly)
        {
            foreach (Type type in assembly.GetExportedTypes())
            {
                if (!type.IsEnum)
                    continue;

                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    DescriptionAttribute description = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                    string text = description != null ? description.Description : Regex.Replace(field.Name, "(?<=[a-z0-9])(?=[A-Z])", " ");
                    this.Strings[type.Name + "." + field.Name] = text;
                }
            }
        }
    }
}
