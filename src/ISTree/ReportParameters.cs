using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// The parameters of a report, edited together in a properties form: each parameter shows
    /// as a text property named by its prompt.
    /// </summary>
    public class ReportParameters : CustomTypeDescriptor
    {
        /// <summary>
        /// Creates the set of parameters.
        /// </summary>
        public ReportParameters(List<Parameter> parameters)
        {
            this.Parameters = parameters;
        }

        /// <summary>
        /// The parameters.
        /// </summary>
        public List<Parameter> Parameters { get; set; }

        /// <summary>
        /// One property per parameter.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties()
        {
            return new PropertyDescriptorCollection(this.Parameters.Select(p => (PropertyDescriptor)new ParameterDescriptor(p)).ToArray());
        }

        /// <summary>
        /// One property per parameter, whatever the attributes asked for.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return this.GetProperties();
        }

        /// <summary>
        /// The value of one parameter as a text property.
        /// </summary>
        private class ParameterDescriptor : PropertyDescriptor
        {
            private readonly Parameter parameter;

            public ParameterDescriptor(Parameter parameter)
                : base(parameter.Name, new Attribute[0])
            {
                this.parameter = parameter;
            }

            public override string DisplayName
            {
                get { return this.parameter.Prompt ?? this.parameter.Name; }
            }

            public override Type ComponentType
            {
                get { return typeof(ReportParameters); }
            }

            public override bool IsReadOnly
            {
                get { return false; }
            }

            public override Type PropertyType
            {
                get { return typeof(string); }
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override object GetValue(object component)
            {
                return this.parameter.Value;
            }

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
                this.parameter.Value = (string)value;
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }
    }
}
