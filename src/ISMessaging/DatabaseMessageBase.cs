using System;

namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// Base of the database messages, with helpers for column values.
    /// </summary>
    [Serializable]
    public abstract class DatabaseMessageBase : MessageBase
    {
        /// <summary>
        /// Creates a database message of the given type.
        /// </summary>
        protected DatabaseMessageBase(eMessageType type)
            : base(type)
        {
        }

        /// <summary>
        /// Returns the value a new row gets for the column.
        /// </summary>
        public static object GetDefaultValue(ColumnInfo column)
        {
            return GetDefaultValue(column.FieldType);
        }

        /// <summary>
        /// Returns the value a new row gets for a field of the given type.
        /// </summary>
        public static object GetDefaultValue(FieldType fieldType)
        {
            switch (fieldType)
            {
                case FieldType.Boolean:
                    return false;
                case FieldType.Byte:
                    return (byte)0;
                case FieldType.INT8:
                    return (sbyte)0;
                case FieldType.Int16:
                    return (short)0;
                case FieldType.UInt16:
                    return (ushort)0;
                case FieldType.Int32:
                    return 0;
                case FieldType.UINT32:
                    return 0u;
                case FieldType.Int64:
                    return 0L;
                case FieldType.UInt64:
                    return 0UL;
                case FieldType.Float:
                    return 0.0;
                case FieldType.DateTime:
                    return DateTime.Now;
                case FieldType.Time:
                case FieldType.Duration:
                    return TimeSpan.Zero;
                case FieldType.Guid:
                    return Guid.Empty;
                case FieldType.String:
                case FieldType.Json:
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the value, or the column's default value when it is null or DBNull.
        /// </summary>
        public static object GetValueOrDefault(ColumnInfo column, object value)
        {
            if (value == null || value is DBNull)
            {
                return GetDefaultValue(column);
            }

            return value;
        }
    }
}
