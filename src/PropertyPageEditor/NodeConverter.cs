using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using CaldaVan.ISTree;
using CaldaVan.UIFramework;

namespace CaldaVan.PropertyPageEditor
{
    /// <summary>
    /// Shows a node (or any choice) by name and lets the property grid pick it from a list: the
    /// choices of an <see cref="IChoiceSource"/>, or for a node being edited the values of its
    /// GetComboValues. PropertiesForm registers it for every ISObject type.
    /// </summary>
    public class NodeConverter : TypeConverter
    {
        private const string NoneText = "(None)";

        /// <summary>
        /// A list is offered when the edited object can give one.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return context != null && context.PropertyDescriptor != null
                && (context.Instance is IChoiceSource || context.Instance is ISObject);
        }

        /// <summary>
        /// Only listed values can be chosen.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// The values of the list.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(GetChoices(context));
        }

        /// <summary>
        /// Names can be converted back to values.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Finds the listed value with the given name.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
                return base.ConvertFrom(context, culture, value);
            if (text.Length == 0 || text == NoneText)
                return null;

            foreach (object choice in GetChoices(context))
            {
                if (this.ConvertToString(context, culture, choice) == text)
                    return choice;
            }

            throw new FormatException("'" + text + "' is not one of the values that can be chosen.");
        }

        /// <summary>
        /// Shows a node by its name and null as "(None)".
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value == null)
                    return NoneText;
                ISObject node = value as ISObject;
                return node != null ? node.Name : value.ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        private static IList GetChoices(ITypeDescriptorContext context)
        {
            List<object> choices = new List<object>();
            if (context == null || context.PropertyDescriptor == null)
                return choices;

            IChoiceSource source = context.Instance as IChoiceSource;
            ISObject node = context.Instance as ISObject;
            if (source != null)
            {
                foreach (object choice in source.GetChoices(context.PropertyDescriptor.Name))
                    choices.Add(choice);
            }
            else if (node != null)
            {
                List<ComboItem> items;
                node.GetComboValues(node.GetType().GetProperty(context.PropertyDescriptor.Name), new UIStringTable(), out items);
                foreach (ComboItem item in items)
                    choices.Add(item.Value);
            }

            return choices;
        }
    }
}
