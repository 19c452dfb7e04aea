using System;
using CaldaVan.ISMessaging;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// One condition of a database grid search: a field, a comparison and the value (or the
    /// node that gives it).
    /// </summary>
    [Serializable]
    public class FilterBy
    {
        /// <summary>
        /// Creates a condition.
        /// </summary>
        public FilterBy(ISDBField field, object value, DBGridMessage.CommandType command)
        {
            this.Field = field;
            this.Value = value;
            this.Command = command;
        }

        /// <summary>
        /// The field compared.
        /// </summary>
        public ISDBField Field { get; set; }

        /// <summary>
        /// The value compared with, or the node whose value it is.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// The comparison (one of the Filter* commands).
        /// </summary>
        public DBGridMessage.CommandType Command { get; set; }
    }
}
