namespace CaldaVan.ISMessaging
{
    /// <summary>
    /// How the where columns of a database load request select rows.
    /// </summary>
    public enum DbOperation
    {
        /// <summary>Rows matching every given column value; every row when none are given.</summary>
        All = 0,

        /// <summary>Rows whose columns equal the given values.</summary>
        OP_EQUAL = 1,
    }
}
