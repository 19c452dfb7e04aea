namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// The type of a database field. Older upper-case names and newer names of the same type
    /// share one value.
    /// </summary>
    public enum FieldType
    {
        /// <summary>Text.</summary>
        String = 0,

        /// <summary>Text (older name).</summary>
        Alpha = String,

        /// <summary>True or false; shown as a check box.</summary>
        Boolean = 1,

        /// <summary>True or false.</summary>
        Bool = Boolean,

        /// <summary>True or false (older name, stored as an unsigned byte).</summary>
        UINT8 = Boolean,

        /// <summary>Unsigned 8-bit integer.</summary>
        Byte = 2,

        /// <summary>Signed 8-bit integer.</summary>
        INT8 = 3,

        /// <summary>Signed 16-bit integer.</summary>
        Int16 = 4,

        /// <summary>Signed 16-bit integer (older name).</summary>
        INT16 = Int16,

        /// <summary>Unsigned 16-bit integer.</summary>
        UInt16 = 5,

        /// <summary>Unsigned 16-bit integer (older name).</summary>
        UINT16 = UInt16,

        /// <summary>Signed 32-bit integer.</summary>
        Int32 = 6,

        /// <summary>Signed 32-bit integer (older name).</summary>
        INT32 = Int32,

        /// <summary>Signed 32-bit integer.</summary>
        Integer = Int32,

        /// <summary>Signed 32-bit integer.</summary>
        Int = Int32,

        /// <summary>Unsigned 32-bit integer (older name).</summary>
        UINT32 = 7,

        /// <summary>Signed 64-bit integer.</summary>
        Int64 = 8,

        /// <summary>Unsigned 64-bit integer.</summary>
        UInt64 = 9,

        /// <summary>Floating point number.</summary>
        Float = 10,

        /// <summary>Date and time.</summary>
        DateTime = 11,

        /// <summary>Time of day.</summary>
        Time = 12,

        /// <summary>Length of time.</summary>
        Duration = 13,

        /// <summary>Unique identifier.</summary>
        Guid = 14,

        /// <summary>Unique identifier.</summary>
        UUID = Guid,

        /// <summary>Unique identifier.</summary>
        UniqueIdentifier = Guid,

        /// <summary>Unique identifier used as a record's ID.</summary>
        Id = Guid,

        /// <summary>JSON text.</summary>
        Json = 15,
    }
}
